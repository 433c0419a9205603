/*
 * Zenject signal fired by Match3Animator once the intro animation and the daily reward finish.
 */
using Zenject;


namespace Scenes.Match3.Match3Animation
{
    public class SceneHasBeenAnimated : Signal<SceneHasBeenAnimated>
    {
        
    }
}
