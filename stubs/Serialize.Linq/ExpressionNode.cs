// Stand-in for Serialize.Linq, which no registry serves: ExpressionNode writes an expression tree into a data
// contract that crosses WCF, and rebuilds it on the other side. Each node holds its kind, its type (a member's or
// method's declaring type), a name (parameter, member, or the method's signature), a value (constant, or the
// parameter's number) and its operands. Parts that need no parameter, such as captured variables, are evaluated
// to constants when written. Kinds: lambda, parameter, constant, member access, method call, unary and binary
// operators; calls of generic methods are not written.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;

namespace Serialize.Linq.Nodes
{
    [DataContract]
    public class ExpressionNode
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        [DataMember] private ExpressionType nodeType;
        [DataMember] private string type;
        [DataMember] private string name;
        [DataMember] private object value;
        [DataMember] private List<ExpressionNode> nodes = new List<ExpressionNode>();

        public ExpressionNode(Expression expression) : this(expression, new List<ParameterExpression>()) { }

        private ExpressionNode(Expression expression, List<ParameterExpression> parameters)
        {
            nodeType = expression.NodeType;
            type = expression.Type.AssemblyQualifiedName;
            var parameter = expression as ParameterExpression;
            if (parameter != null)
            {
                if (!parameters.Contains(parameter))
                    parameters.Add(parameter);
                value = parameters.IndexOf(parameter);
                name = parameter.Name;
                return;
            }
            if (expression is ConstantExpression constant)
                value = constant.Value;
            else if (!new ParameterFinder().Holds(expression))
            {
                nodeType = ExpressionType.Constant;
                value = Expression.Lambda(expression).Compile().DynamicInvoke();
            }
            if (value is Enum)
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            if (nodeType == ExpressionType.Constant)
                return;
            var operands = new List<Expression>();
            if (expression is MemberExpression member)
            {
                type = member.Member.DeclaringType.AssemblyQualifiedName;
                name = member.Member.Name;
                operands.Add(member.Expression);
            }
            else if (expression is MethodCallExpression call)
            {
                type = call.Method.DeclaringType.AssemblyQualifiedName;
                name = call.Method.ToString();
                operands.Add(call.Object);
                operands.AddRange(call.Arguments);
            }
            else if (expression is LambdaExpression lambda)
                operands.AddRange(new[] { lambda.Body }.Concat(lambda.Parameters));
            else if (expression is UnaryExpression unary)
                operands.Add(unary.Operand);
            else if (expression is BinaryExpression binary)
                operands.AddRange(new[] { binary.Left, binary.Right });
            else
                throw new NotSupportedException("An expression node of kind " + nodeType + " can't be written.");
            foreach (Expression operand in operands)
                nodes.Add(operand == null ? null : new ExpressionNode(operand, parameters));
        }

        public Expression ToExpression() { return Build(new Dictionary<int, ParameterExpression>()); }

        public Expression<Func<T, bool>> ToBooleanExpression<T>()
        {
            var lambda = ToExpression() as Expression<Func<T, bool>>;
            if (lambda == null)
                throw new InvalidOperationException("The expression node holds no predicate over " + typeof(T).Name + ".");
            return lambda;
        }

        private Expression Build(Dictionary<int, ParameterExpression> parameters)
        {
            Type t = Type.GetType(type, true);
            List<Expression> operands = nodes.Select(n => n == null ? null : n.Build(parameters)).ToList();
            switch (nodeType)
            {
                case ExpressionType.Parameter:
                    if (!parameters.ContainsKey((int)value))
                        parameters.Add((int)value, Expression.Parameter(t, name));
                    return parameters[(int)value];
                case ExpressionType.Constant:
                    return Expression.Constant(t.IsEnum ? Enum.ToObject(t, value) : value, t);
                case ExpressionType.MemberAccess:
                    return Expression.MakeMemberAccess(operands[0], t.GetMember(name, Declared)[0]);
                case ExpressionType.Call:
                    // A call of a generic method is named by its constructed signature, while
                    // GetMethods gives the open definition. So First finds no match and throws,
                    // whereas Serialize.Linq writes and rebuilds generic calls with their type
                    // arguments.
                    return Expression.Call(operands[0], t.GetMethods(Declared).First(m => m.ToString() == name), operands.Skip(1));
                case ExpressionType.Lambda:
                    return Expression.Lambda(t, operands[0], operands.Skip(1).Cast<ParameterExpression>());
            }
            return operands.Count == 1 ? Expression.MakeUnary(nodeType, operands[0], t) : (Expression)Expression.MakeBinary(nodeType, operands[0], operands[1]);
        }

        /// <summary>Tells whether an expression uses a parameter (a lambda's own included).</summary>
        private sealed class ParameterFinder : ExpressionVisitor
        {
            private bool found;

            public bool Holds(Expression expression)
            {
                Visit(expression);
                return found;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                found = true;
                return node;
            }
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
