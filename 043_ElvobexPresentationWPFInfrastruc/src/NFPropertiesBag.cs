/*
 * Holds a structure item view model together with the object currently used in a property grid.
 * The constructor sets both once, and their private setters keep any caller outside the class from
 * replacing them.
 */
using System;

namespace Elvobex.Presentation.WPF.Infrastructure
{
	/// <summary>
	/// Beinhaltet ein Objekt welches gerade in einer PropertyGrdi verwendet wird.
	/// </summary>
	[Serializable]
	public class NFPropertiesBag : IDisposable
	{
		bool _Disposed;
		#region Ctors
		public NFPropertiesBag(NFStructureItemViewModel structureItemViewModel, object object1)
		{
			this.StructureItemViewModel = structureItemViewModel;
			this.Object = object1;
		}
		#endregion

		#region Dispose-Pattern
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Both Dispose() and the finalizer reach this method, which only marks the instance
		/// disposed; Dispose() also calls GC.SuppressFinalize so the finalizer no longer runs.
		/// </summary>
		void Dispose(bool disposing)
		{
			if (!this._Disposed)
			{

			}
			this._Disposed = true;
		}

		~NFPropertiesBag()
		{
			this.Dispose(false);
		}
		#endregion

		NFStructureItemViewModel _StructureItemViewModel;
		public NFStructureItemViewModel StructureItemViewModel
		{
			get { return this._StructureItemViewModel; }
			private set
			{
				this._StructureItemViewModel = value;
			}
		}

		object _Object;
		public object Object
		{
			get { return this._Object; }
			private set
			{
				this._Object = value;
			}
		}
	}
}
