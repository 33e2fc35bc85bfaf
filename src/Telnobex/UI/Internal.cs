using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework.Input;
using GroupEvent = Telnobex.Common.DomainTypes.GroupEvent;

namespace Telnobex.UI
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Internal
    {
        /// <summary>
        /// A digit key picks control group 0 to 9: alone it selects the group, Ctrl creates it,
        /// Shift adds to it, Alt creates it exclusively and Alt with Shift adds exclusively.
        /// </summary>
        public static FSharpOption<GroupEvent> uiToGroupEvent(DomainTypes.Event @event)
        {
            if (@event is DomainTypes.Event.ButtonDown down && down.item1 is DomainTypes.ButtonPress.Key key
                && key.item >= Keys.D0 && key.item <= Keys.D9)
            {
                int group = key.item - Keys.D0;
                var mods = down.item2;
                bool shift = mods.Contains(DomainTypes.ButtonModifier.Shift);
                if (mods.Contains(DomainTypes.ButtonModifier.Alt))
                    return FSharpOption<GroupEvent>.Some(shift ? GroupEvent.NewExclusiveAppend(group) : GroupEvent.NewExclusiveCreate(group));
                if (mods.Contains(DomainTypes.ButtonModifier.Ctrl))
                    return FSharpOption<GroupEvent>.Some(GroupEvent.NewCreate(group));
                return FSharpOption<GroupEvent>.Some(shift ? GroupEvent.NewAppend(group) : GroupEvent.NewSelect(group));
            }
            return null;
        }
    }
}
