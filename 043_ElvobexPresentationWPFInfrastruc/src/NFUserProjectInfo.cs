namespace Elvobex.Presentation.WPF.Infrastructure
{
    using System;
    using System.Windows;
    using Elvobex.Common;

    /// <summary>
    /// Holds project information of a user.
    /// </summary>
    [Serializable]
    public struct NFUserProjectInfo
    {
        /// <summary>
        /// Gets or sets Project DTO.
        /// </summary>
        public NFProject Project
        {
            // The DTO of the project; left null when the struct is default-constructed.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets identifier of the newly created project.
        /// </summary>
        public Guid NewProjectGuid
        {
            // Guid.Empty when no new project has been assigned.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the identifier of the group user.
        /// </summary>
        public string GroupUserId
        {
            // Null unless set, as for any string in a default struct.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the group user.
        /// </summary>
        public string GroupUserName
        {
            get;
            set;
        }
    }
}
