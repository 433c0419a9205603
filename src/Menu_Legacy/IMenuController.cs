/*
 * Single-method contract that asks a menu to show an application update button.
 */
using Controllers;
using DependencyInjections.Mappers;
using Data.Environment;
using Extensions.FSM;
using Tweeners;
using UnityEngine;

namespace Menu_Legacy
{
	public interface IMenuController
	{
		void ShowApplicationUpdateButton();
	}
}
