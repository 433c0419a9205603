/*
 * Maps a tool type to its drawer by a naming rule and builds a new instance through the Zenject
 * instantiator for each request.
 */
using System;
using LevelEditor.Tools;
using Zenject;

namespace LevelEditor.Drawing
{
    public class DrawersFactory
    {
        private readonly IInstantiator _instantiator;

        public DrawersFactory(IInstantiator instantiator)
        {
            _instantiator = instantiator;
        }
        
        public IDrawer GetDrawer(ToolType toolType)
        {
            // For example, ToolType Chain gives "LevelEditor.Drawing.ChainDrawer". Every ToolType
            // therefore needs a matching class in this namespace, or Type.GetType returns null.
            string type = $"{GetType().Namespace}.{toolType}Drawer";
            Type tmpType = Type.GetType(type);
            
            // A built type that does not implement IDrawer comes back as null through the as cast.
            return _instantiator.Instantiate(tmpType) as IDrawer;
        }
    }
}
