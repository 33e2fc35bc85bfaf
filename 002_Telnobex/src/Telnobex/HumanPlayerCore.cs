using System;
using Microsoft.FSharp.Collections;
using IUnit = Telnobex.DomainTypes.IUnit;
using Selection = Telnobex.DomainTypes.Selection;

namespace Telnobex {

	[Serializable]
	public sealed record HumanPlayerCore {
		internal Selection bal;
		internal Telnobex.Presentation.DomainTypes.Camera bam;
		/// <summary>
		/// Each inner list is one unit group.
		/// </summary>
		internal FSharpList<FSharpList<IUnit>> groupList;
		internal int bao;
		internal bool mouseDown;

		public Selection Selection => bal;

		public Telnobex.Presentation.DomainTypes.Camera Camera => bam;

		public FSharpList<FSharpList<IUnit>> Groups => groupList;

		public int Minerals => bao;

		public bool MouseIsDown => mouseDown;

		/// <summary>
		/// Fields are set only here, so a changed player state needs a new instance.
		/// </summary>
		public HumanPlayerCore(Selection selection, Telnobex.Presentation.DomainTypes.Camera camera, FSharpList<FSharpList<IUnit>> groups, int minerals, bool mouseIsDown) {
			this.bal = selection;
			this.bam = camera;
			this.groupList = groups;
			this.bao = minerals;
			this.mouseDown = mouseIsDown;
		}
	}
}
