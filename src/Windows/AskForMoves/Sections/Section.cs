/*
 * Base for ask-for-moves sections. It holds the injected request sender and the window params that
 * Setup stores for the subclasses' completion callbacks.
 */
using SocialNetworks.Modules.RequestSender;
using Utils;
using Zenject;

namespace Windows.AskForMoves.Sections
{
    public abstract class Section : MonoBeh
    {
        [Inject] protected readonly ISocialRequestsSender _socialRequestsSender; 
        
        protected AskForMovesWindowParams _params;

        public virtual void Setup(AskForMovesWindowParams @params)
        {
            _params = @params;
        }
    }
}
