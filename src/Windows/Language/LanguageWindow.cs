/*
 * A language window with no behaviour of its own beyond BaseWindow.
 */
namespace Windows.Language
{
    public class LanguageWindow : BaseWindow
    {

    }
}
