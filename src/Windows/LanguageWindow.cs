/*
 * Window type that adds nothing to BaseWindow's behavior.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
	public class LanguageWindow : BaseWindow
	{		
	}
}
