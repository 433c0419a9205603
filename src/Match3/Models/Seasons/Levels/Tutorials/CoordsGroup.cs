/*
 * Expands a text description of tutorial cells into a flat list of Coords; null or empty text
 * gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scenes.Match3.Fields;

namespace Match3.Models.Seasons.Levels.Tutorials
{
    [Serializable]
    public class CoordsGroup
    {
        public List<Coords> Coords = new List<Coords>();

        public CoordsGroup(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return;
            }

            // Groups are separated by spaces. Within a group, commas are dropped and each
            // remaining character is parsed as one digit, so every number must be 0 to 9. For
            // example, "10,2" yields three digits and is skipped, and a non-digit character makes
            // int.Parse throw.
            string[] cordsArray = str.Split(' ');
            foreach (string group in cordsArray)
            {
                List<char> chars = group.ToCharArray().ToList();
                chars.RemoveAll(c => c == ',');
                List<int> zones = chars.Select(c => int.Parse(c.ToString())).ToList();
                // Four digits describe a block: the start of the first coordinate, the start of
                // the second, then how many of each. For example, "1,2,3,4" adds 12 coords, with
                // the first value running 1 to 3 and the second 2 to 5.
                if (zones.Count == 4)
                {
                    int x = zones[0];
                    int y = zones[1];
                    int rawCount = zones[2];
                    int columnCount = zones[3];

                    for (int i = x; i < x + rawCount; i++)
                    {
                        for (int j = y; j < y + columnCount; j++)
                        {
                            Coords.Add(new Coords(i, j));
                        }
                    }
                }
                else if (zones.Count == 2)
                {
                    // Two digits give a single cell; any other digit count, including an empty
                    // group from repeated spaces, adds nothing.
                    Coords.Add(new Coords(zones[0], zones[1]));
                }
            }
        }
    }
}
