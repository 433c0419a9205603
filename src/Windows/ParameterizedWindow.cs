/*
 * Base class for windows with typed params: Setup casts the passed params to TParams after the
 * base setup runs.
 */
namespace Windows
{
    public abstract class ParameterizedWindow<TParams> : Window
        where TParams : IWindowParams
    {
        protected TParams _params;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _params = (TParams)windowParams;
        }
    }
}
