/*
 * Empty base type for parameters passed to a request group's Initialize.
 */
namespace Windows {
    public class BaseRequestGroupParams
    {
    }
}
