/*
 * Parses one tutorial step from JSON. The hero location arrives as an "x,y" float pair. Position
 * and message are plain strings. The operation may be a nested object or a bare type string, and
 * the visible cells are a space-separated list of rectangles. TutotialOperation parses its own
 * type and a space-separated "x,y" cell list. Both constructors create empty collections, and
 * parsing appends to them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Game;
using JsonObject;
using UnityEngine;

namespace LevelLoading
{
    public class TutorialData
    {
        /// <summary>
        /// Stays at (0, 0) unless the source string has exactly two comma-separated parts.
        /// </summary>
        public Vector2 hero_location;

        public string hero_position;

        public string message;

        public TutotialOperation operation;

        public List<Rect> visible_cells;

        /// <summary>
        /// hero's location in units
        /// </summary>
        private const string HERO_LOCATION_KEY = "hero_location";

        private const string HERO_POSITION_KEY = "hero_position";

        private const string MESSAGE_KEY = "message";

        private const string OPERATION_KEY = "operation";

        private const string VISIBLE_CELLS_LEY = "visible_cells";

        public TutorialData()
        {
            operation = new TutotialOperation();
            visible_cells = new List<Rect>();
        }

        public void ReadFromJson(JSON json)
        {
            hero_location = ParseVector(json.ToString(HERO_LOCATION_KEY));
            hero_position = json.ToString(HERO_POSITION_KEY);
            message = json.ToString(MESSAGE_KEY);

            // A JSON object gets a full read with cells; a non-empty string sets only the type and
            // leaves cells empty; any other value is ignored.
            if (json.fields.ContainsKey(OPERATION_KEY))
            {
                var operationObject = json.fields[OPERATION_KEY];

                var operationJson = operationObject as JSON;
                if (operationJson != null)
                {
                    operation.ReadFromJson(operationJson);
                }
                else
                {
                    var operationString = operationObject as string;
                    if (!string.IsNullOrEmpty(operationString))
                    {
                        operation.type = operationString;
                        
                        Log.Info("tutorial operation: " + operationString);
                    }
                }
            }
            

            var cellrez = json.ToString(VISIBLE_CELLS_LEY);
            // Groups are split on single spaces and each should be "x,y,width,height". Example:
            // "1,2,3,4 5,6" yields one Rect(1, 2, 3, 4), while "5,6" has too few parts and is
            // skipped. Any parts after the fourth are ignored.
            var items = cellrez.Split(' ');
            
            foreach (var item in items)
            {
                var c = item.Split(',');
                
                if (c.Length >= 4)
                {
                    var x = 0;
                    var y = 0;
                    var width = 0;
                    var height = 0;
                
                    // A number that fails to parse becomes 0, because TryParse sets its out value
                    // to 0 on failure. These calls use the current culture, unlike ParseVector.
                    int.TryParse(c[0], out x);
                    int.TryParse(c[1], out y);
                    int.TryParse(c[2], out width);
                    int.TryParse(c[3], out height);

                    var rootRect = new Rect(x, y, width, height);
                    visible_cells.Add(rootRect);
                }
            }
    }

        /// <summary>
        /// Parses with the invariant culture, so a dot is the decimal separator on every device.
        /// Example: "1.5,-2" gives (1.5, -2), and "1,2,3" gives the zero vector.
        /// </summary>
        private Vector2 ParseVector(string input)
        {
            var result = new Vector2();
            
            var coords = input.Split(',');
            if (coords.Length == 2)
            {
                var x = 0f;
                var y = 0f;

                float.TryParse(coords[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
                float.TryParse(coords[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
               
                result = new Vector2(x, y);
            }

            return result;

        }
    }

    public class TutotialOperation
    {
        /// <summary>
        /// тип шаблона
        /// </summary>
        public string type;

        public List<ItemCoords> cells; 
        
        private const string TYPE_KEY = "type";

        private const string CELLS_KEY = "cells";

        public TutotialOperation()
        {
            cells = new List<ItemCoords>();
        }

        /// <summary>
        /// Cells are space-separated "x,y" pairs. Entries with fewer than two parts are skipped and
        /// extra parts are ignored, so "3,4 7" yields only ItemCoords(3, 4).
        /// </summary>
        public void ReadFromJson(JSON jsonObject)
        {
            type = jsonObject.ToString(TYPE_KEY);
            
            Log.Info("tutorial operation: " + type);
             
            var cellstr = jsonObject.ToString(CELLS_KEY);

            var items = cellstr.Split(' ');
            foreach (var item in items)
            {
                var c = item.Split(',');
                if (c.Length > 1)
                {
                    var x = 0;
                    var y = 0;
                    
                    int.TryParse(c[0], out x);
                    int.TryParse(c[1], out y);
                
                    var itemCoords = new ItemCoords(x,y);
                    cells.Add(itemCoords);
                }
            }
        }
    }
}
