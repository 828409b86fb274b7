using System;

public static class FactionExtensions {
	public static bool IsFriendlyTo(this Faction me, Faction other){
		switch (me) {
        case Faction.HEROES:
        case Faction.ALLIES:
			// Heroes and Allies are both allied with each other
			switch (other) {
				case Faction.ENEMIES:
				case Faction.HOSTILE_TO_SELF:
				case Faction.HOSTILE_TO_ALL:
					return false;
				default:
					return true;
			}
		case Faction.HOSTILE_TO_SELF:
			// Self hostile units aren't sure who they consider to be their friends.
			// They may actually be considered their friends as well.
			// I choose not to do that but it's arbitrary.
			return other != Faction.HOSTILE_TO_SELF;
		case Faction.HOSTILE_TO_ALL:
			// Hostile to all factions shouldn't have any friends
			return false;
		case Faction.ENEMIES:
			return other == Faction.ENEMIES;
		default:
			GameLogic.DebugLogError(String.Format("Friendliness of {0} to {1} is undefined!", me.ToString(), other.ToString()));
			return false;
		}
	}
}
