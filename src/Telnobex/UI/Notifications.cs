/*
 * Keeps a list of notifications, each stored as (time last raised, count, notification). add
 * merges a new notification into a nearby entry with the same text and severity, or prepends a
 * fresh one, and stamps the collection with the current time. clean drops entries older than
 * Lifespan seconds measured against that stamp, not against the clock.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System;
using Geometry = Telnobex.Geometry;

namespace Telnobex.UI {
  // NOTIFICATIONS
  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class Notifications {
    [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
    public static DomainTypes.Notifications add(Telnobex.DomainTypes.ITime time, Telnobex.DomainTypes.Notification notification, DomainTypes.Notifications @this) {
      System.DateTime now = time.Now;
      // TryFindIndex stops at the first matching entry, so each call merges into at most one
      // entry.
      var matchValue = ListModule.TryFindIndex<Tuple<DateTime, int, Telnobex.DomainTypes.Notification>>(new NotificationMatcher(notification), @this.entries);

      FSharpList<Tuple<DateTime, int, Telnobex.DomainTypes.Notification>> ns;
      if (matchValue == null) {
        // A notification with no match goes to the front of the list with a count of 1.
        ns = FSharpList<Tuple<DateTime, int, Telnobex.DomainTypes.Notification>>.Cons(new Tuple<DateTime, int, Telnobex.DomainTypes.Notification>(now, 1, notification), @this.entries);
      }
      else {
        var some = matchValue;
        var index = some.Value;
        var matchValue_1 = @this.entries[index];
        var prevNotification = matchValue_1.Item3;
        var prevCount = matchValue_1.Item2;
        // The merged entry keeps the earlier position but takes text, severity and countable from
        // the new notification. The count rises by one whatever countable holds, and the timestamp
        // moves to now, which restarts its lifespan.
        var nNotification = new Telnobex.DomainTypes.Notification(prevNotification.pos, notification.text, notification.severity, notification.countable);
        ns = Telnobex.Extensions.List.set<Tuple<DateTime, int, Telnobex.DomainTypes.Notification>>(index, new Tuple<DateTime, int, Telnobex.DomainTypes.Notification>(now, prevCount + 1, nNotification), @this.entries);
      }
      return new DomainTypes.Notifications(now, ns);
    }

    // Cleanup any stale notifications
    public static DomainTypes.Notifications clean(DomainTypes.Notifications @this) {
      return new DomainTypes.Notifications(@this.lastUpdate, ListModule.Filter<Tuple<DateTime, int, Telnobex.DomainTypes.Notification>>(new ExpiryFilter(@this), @this.entries));
    }

    [Serializable]
    internal sealed class NotificationMatcher : FSharpFunc<Tuple<DateTime, int, Telnobex.DomainTypes.Notification>, bool> {
      public Telnobex.DomainTypes.Notification notification;
      internal NotificationMatcher(Telnobex.DomainTypes.Notification notification) {
        this.notification = notification;
      }
      public override bool Invoke(Tuple<DateTime, int, Telnobex.DomainTypes.Notification> entry) {
        var candidate = entry.Item3;
        // Proximity is tested first; only entries within ConsolidationRadius of the new position
        // are then compared by severity and by exact, ordinal text.
        if (Geometry.Vec.inProximity(candidate.pos, ConsolidationRadius, notification.pos)) {
          return object.Equals(notification.severity, candidate.severity) && string.Equals(notification.text, candidate.text);
        }
        else {
          return false;
        }
      }
    }

    [Serializable]
    internal sealed partial class ExpiryFilter : FSharpFunc<Tuple<DateTime, int, Telnobex.DomainTypes.Notification>, bool> {
      public DomainTypes.Notifications @this;
      internal ExpiryFilter(DomainTypes.Notifications @this) {
        this.@this = @this;
      }
      public override bool Invoke(Tuple<DateTime, int, Telnobex.DomainTypes.Notification> entry) {
        // An entry survives while its time plus Lifespan seconds is not before lastUpdate: raised
        // at t = 10 s, it is kept until lastUpdate passes t = 15 s.
        var point = entry.Item1.AddSeconds(Lifespan);
        return DateTime.Compare(point, @this.lastUpdate) >= 0;
      }
    }
   
    // Lifespan of the notifications
    [Literal]
    public const double Lifespan = 5;

    //Distance within which notifications will consolidate
    [Literal]
    public const double ConsolidationRadius = 500;
  }
}
