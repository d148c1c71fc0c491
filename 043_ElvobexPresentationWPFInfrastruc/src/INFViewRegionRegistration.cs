namespace Elvobex.Presentation.WPF.Infrastructure
{
	/// <summary>
	/// Defines and identifies a region name for a view.
	/// </summary>
	public interface INFViewRegionRegistration
	{
		/// <summary>
		/// Gets the name of the region name for the view.
		/// </summary>
		/// <value>The name of the region.</value>
		string RegionName { get; }
	}
}
