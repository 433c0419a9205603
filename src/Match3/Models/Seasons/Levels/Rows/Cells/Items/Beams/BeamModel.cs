/*
 * Holds which sides of a cell carry a beam and converts that set to and from a JSON object whose
 * keys "l", "t", "r" and "b" mark the sides. Reading looks only at whether each key is present,
 * and writing sets each present side to true. A round trip therefore keeps the set of sides, but
 * reading always puts them in the order left, top, right, bottom.
 */
using System;
using System.Collections.Generic;
using DrareRen.Match3;

namespace Match3.Models.Seasons.Levels.Rows.Cells.Items.Beams
{
    public class BeamModel
    {
        /// <summary>
        /// Sides in the order they were added; ToJson writes one key per entry.
        /// </summary>
        public List<EdgeType> EdgeTypes = new List<EdgeType>();

        public BeamModel()
        {
        }

        public BeamModel(EdgeType edgeType)
        {
            EdgeTypes.Add(edgeType);
        }

        public BeamModel(JsonObject.JSON json)
        {
            // Only the key's presence counts, so a stored value of false still adds the side.
            if (json.fields.ContainsKey("l"))
            {
                EdgeTypes.Add(EdgeType.Left);
            }
            if (json.fields.ContainsKey("t"))
            {
                EdgeTypes.Add(EdgeType.Top);
            }
            if (json.fields.ContainsKey("r"))
            {
                EdgeTypes.Add(EdgeType.Right);
            }
            if (json.fields.ContainsKey("b"))
            {
                EdgeTypes.Add(EdgeType.Bottom);
            }
        }

        public JsonObject.JSON ToJson()
        {
            var json = new JsonObject.JSON();
            foreach (EdgeType edgeType in EdgeTypes)
            {
                switch (edgeType)
                {
                    case EdgeType.Top:
                        json.fields.Add("t", true);
                        break;
                    case EdgeType.Bottom:
                        json.fields.Add("b", true);
                        break;
                    case EdgeType.Left:
                        json.fields.Add("l", true);
                        break;
                    case EdgeType.Right:
                        json.fields.Add("r", true);
                        break;
                    default:
                        // Reached only by an EdgeType value other than the four sides, which the
                        // JSON constructor never adds.
                        throw new ArgumentOutOfRangeException();
                }
            }
            return json;
        }
    }
}
