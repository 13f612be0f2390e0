/*
 * Holds one row each for the castle's allied-port, bounty and relations tables; the first two sort
 * from highest to lowest.
 */
using System;

namespace MerchantSeas {
	public class PortInfo : IComparable<PortInfo> {
		public Port.NAME name;
		public int level;
		public Port.LOYALTY loyalty;

		public PortInfo(Port.NAME name, int level, Port.LOYALTY loyalty) {
			this.name = name;
			this.level = level;
			this.loyalty = loyalty;
		}

		public int CompareTo(PortInfo obj) {
			// The reversed operands sort by level from highest to lowest, so 7 comes before 3.
			return obj.level.CompareTo(this.level);
		}
	}


	public class UserInfo : IComparable<UserInfo> {
		public string name;
		public int level;
		public Nation.NAME nation;
		public int bounty;

		public UserInfo(string name, int level, Nation.NAME nation, int bounty) {
			this.name = name;
			this.level = level;
			this.nation = nation;
			this.bounty = bounty;
		}

		public int CompareTo(UserInfo obj) {
			// The reversed operands put the largest bounty first.
			return obj.bounty.CompareTo(this.bounty);
		}
	}


	public class RelationsInfo {
		public Nation.NAME nation1;
		public Nation.NAME nation2;
		public int relations;
		public int trend;

		public RelationsInfo(Nation.NAME nation1, Nation.NAME nation2, int relations, int trend) {
			// The pair is stored smaller value first, so (4, 2) becomes nation1 2 and nation2 4,
			// whatever order the query returns.
			this.nation1 = (Nation.NAME)Math.Min((int)nation1, (int)nation2);
			this.nation2 = (Nation.NAME)Math.Max((int)nation1, (int)nation2);
			this.relations = relations;
			this.trend = trend;
		}
	}
}
