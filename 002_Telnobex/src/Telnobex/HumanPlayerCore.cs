using System;
using Microsoft.FSharp.Collections;
using IUnit = Telnobex.DomainTypes.IUnit;
using Selection = Telnobex.DomainTypes.Selection;

namespace Telnobex {

	[Serializable]
	public sealed record HumanPlayerCore {
		internal Selection selectionData;
		internal Telnobex.Presentation.DomainTypes.Camera cameraState;
		/// <summary>
		/// Each inner list is one unit group.
		/// </summary>
		internal FSharpList<FSharpList<IUnit>> groupList;
		internal int mineralCount;
		internal bool mouseDown;

		public Selection Selection => selectionData;

		public Telnobex.Presentation.DomainTypes.Camera Camera => cameraState;

		public FSharpList<FSharpList<IUnit>> Groups => groupList;

		public int Minerals => mineralCount;

		public bool MouseIsDown => mouseDown;

		/// <summary>
		/// Fields are set only here, so a changed player state needs a new instance.
		/// </summary>
		public HumanPlayerCore(Selection selection, Telnobex.Presentation.DomainTypes.Camera camera, FSharpList<FSharpList<IUnit>> groups, int minerals, bool mouseIsDown) {
			this.selectionData = selection;
			this.cameraState = camera;
			this.groupList = groups;
			this.mineralCount = minerals;
			this.mouseDown = mouseIsDown;
		}
	}
}
