/*
 * Bundles one human player's interface state: the selection, the camera, saved unit groups, the
 * mineral count and the mouse-button state. The constructor sets all five fields and the public
 * properties only read them. Only code in the same assembly can write the internal fields.
 */
using System;
using Microsoft.FSharp.Collections;
using IUnit = Telnobex.DomainTypes.IUnit;
using Selection = Telnobex.DomainTypes.Selection;

namespace Telnobex {

	[Serializable]
	public sealed record HumanPlayerCore {
		internal Selection selection;
		internal Telnobex.Presentation.DomainTypes.Camera camera;
		/// <summary>
		/// Each inner list is one saved group of units.
		/// </summary>
		internal FSharpList<FSharpList<IUnit>> groupList;
		internal int minerals;
		internal bool mouseDown;

		public Selection Selection => selection;

		public Telnobex.Presentation.DomainTypes.Camera Camera => camera;

		public FSharpList<FSharpList<IUnit>> Groups => groupList;

		public int Minerals => minerals;

		public bool MouseIsDown => mouseDown;

		public HumanPlayerCore(Selection selection, Telnobex.Presentation.DomainTypes.Camera camera, FSharpList<FSharpList<IUnit>> groups, int minerals, bool mouseIsDown) {
			this.selection = selection;
			this.camera = camera;
			this.groupList = groups;
			this.minerals = minerals;
			this.mouseDown = mouseIsDown;
		}
	}
}
