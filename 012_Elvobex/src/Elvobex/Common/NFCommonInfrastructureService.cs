/*
 * Provides a single settings object exported through MEF as INFCommonInfrastructureService. The
 * Shared creation policy makes the container give the same instance to every importer, so
 * TraceCategory and NoViewerModule set by one part are seen by all the others. TraceMode is not
 * stored but is worked out from TraceCategory on each read. Dispose only marks the instance as
 * disposed.
 */
using System;
using System.ComponentModel.Composition;

namespace Elvobex.Common
{
    /// <summary>
    /// CreationPolicy.Shared means one instance per container. Code that imports this interface
    /// gets that one object rather than a new one.
    /// </summary>
    [Export(typeof(INFCommonInfrastructureService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NFCommonInfrastructureService : INFCommonInfrastructureService, IDisposable
        {
        /// <summary>
        /// Object for synchronizing access to the bag.
        /// </summary>
        private readonly object syncRoot;

        /// <summary>
        /// To detect redundant calls.
        /// </summary>
        private bool disposed;

        [ImportingConstructor]
        public
            NFCommonInfrastructureService()
            {
            this.syncRoot = new object();

            //
            // Default values.
            //

            this.TraceCategory = "";
            }

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void
            Dispose()
            {
            Dispose(true);

            GC.SuppressFinalize(this);
            }


        /// <summary>
        /// Implementation of Dispose pattern.
        /// </summary>
        private void
            Dispose
            (
            bool disposing
            )
            {
            // A second or later call returns here, so repeated Dispose calls do nothing further.
            if
                (
                this.disposed == true
                )
                return;

            this.disposed = true;
            }


        //
        // Public properties.
        //

        public string
            TraceCategory
            {
            get
                {
                return str_TraceCategory;
                }

            set
                {
                str_TraceCategory = value;
                }
            }
        private
            string str_TraceCategory;


        public bool
            TraceMode
            {
            get
                {
                // A null, empty or whitespace-only category returns false before any comparison.
                // For example, "" or "  " both give false.
                if
                    (
                    string.IsNullOrWhiteSpace(this.TraceCategory) == true
                    )
                    return false;

                // String == is an ordinal, case-sensitive comparison. Only a category exactly
                // equal to NFLoggingCategory.Trace turns trace mode on, and a value that differs
                // only in letter case gives false.
                return this.TraceCategory == NFLoggingCategory.Trace;
                }
            }


        public bool
            NoViewerModule
            {
            get
                {
                return bool_NoViewerModule;
                }

            set
                {
                bool_NoViewerModule = value;
                }
            }
        private
            bool bool_NoViewerModule;


        /// <summary>
        /// Delegates to object.ToString, so the result is the full type name,
        /// Elvobex.Common.NFCommonInfrastructureService.
        /// </summary>
        public override string
            ToString()
            {
            return base.ToString();
            }
        }
    }
