/*
 * Pairs a port with a nation and compares by value, so two instances holding the same pair count
 * as equal.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas
{
    public class PortAndNation
    {
        public Port.NAME port;
        public Nation.NAME nation;

        public PortAndNation(Port.NAME port, Nation.NAME nation)
        {
            this.port = port;
            this.nation = nation;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;

            PortAndNation o = obj as PortAndNation;
            if (o == null)
                return false;

            return (this.port == o.port) && (this.nation == o.nation);
        }

        public override int GetHashCode()
        {
            // XOR gives equal pairs equal hashes, but swapped numbers collide: port 1 with nation
            // 2 and port 2 with nation 1 both give 3.
            return (int)port ^ (int)nation;
        }
    }
}
