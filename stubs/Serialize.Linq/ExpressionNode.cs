// Stand-in for Serialize.Linq, which no registry serves: ExpressionNode holds the expression tree it
// was made from and gives it back typed. It carries the tree within one process only; it does not
// write the tree into a message.
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Serialize.Linq.Nodes
{
    [DataContract]
    public class ExpressionNode
    {
        [NonSerialized] private readonly Expression expression;

        public ExpressionNode(Expression expression) { this.expression = expression; }

        public Expression ToExpression() { return expression; }

        public Expression<Func<T, bool>> ToBooleanExpression<T>()
        {
            var lambda = expression as LambdaExpression;
            if (lambda == null || lambda.Parameters.Count != 1 || lambda.Parameters[0].Type != typeof(T) || lambda.ReturnType != typeof(bool))
                throw new InvalidOperationException("The expression node holds no predicate over " + typeof(T).Name + ".");
            return (Expression<Func<T, bool>>)lambda;
        }
    }
}

namespace Serialize.Linq.Extensions
{
    using Serialize.Linq.Nodes;

    public static class ExpressionExtensions
    {
        public static ExpressionNode ToExpressionNode(this Expression expression) { return new ExpressionNode(expression); }
    }
}
