using System.Collections.Generic;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using System.Runtime.Serialization;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto
{
	/// <summary>
	/// The system DTO.
	/// </summary>
	/// <seealso cref="EntityDto" />
	[DataContract]
	public sealed class SystemDto : EntityDto
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SystemDto"/> class.
		/// </summary>
		public SystemDto()
		{
			// The lists are created here because their setters are private. Name, BaseUri and the
			// authentication settings keep their defaults: null strings and false flags.
			EntityType = EntityType.System;
			// Categories and Statuses are both lists of CategoryDto. The constructor always gives
			// them separate list instances.
			FileSources = new List<FileSourceDto>();
			Categories = new List<CategoryDto>();
			Statuses = new List<CategoryDto>();
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the baseUri of the application.
		/// </summary>
	    /// <value>
	    /// The Base URI of the application
	    /// </value>
	    [DataMember]
	    public string BaseUri { get; set; }

		/// <summary>
		/// Gets or sets the super admins.
		/// </summary>
		/// <value>
		/// The super admins.
		/// </value>
		[DataMember]
		public string SuperAdmins { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use windows client authentication].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use windows client authentication]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
	    public bool UseWindowsAuthentication { get; set; }

        /// <summary>
        /// Gets or sets the windows domain.
        /// </summary>
        /// <value>
        /// The windows domain.
        /// </value>
	    [DataMember]
	    public string WindowsDomain { get; set; }

        /// <summary>
        /// Gets or sets whether using OAuth based user authentication.
        /// </summary>
        /// <value>
        /// true if [use o authentication].
        /// </value>
	    [DataMember]
	    public bool UseOAuthAuthentication { get; set; }

        /// <summary>
        /// Gets or sets the OAuth authentication base URI.
        /// </summary>
        /// <value>
        /// The o authentication uri.
        /// </value>
	    [DataMember]
	    public string OAuthAuthServerBaseUri { get; set; }

		/// <summary>
		/// Gets the file sources.
		/// </summary>
		/// <value>
		/// The file sources.
		/// </value>
		[DataMember]
		public IList<FileSourceDto> FileSources { get; private set; }

		/// <summary>
		/// Gets the categories.
		/// </summary>
		/// <value>
		/// The categories.
		/// </value>
		[DataMember]
		public IList<CategoryDto> Categories { get; private set; }

		/// <summary>
		/// Gets the statuses.
		/// </summary>
		/// <value>
		/// The statuses.
		/// </value>
		[DataMember]
		public IList<CategoryDto> Statuses { get; private set; }
	}
}
