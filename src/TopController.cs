/*
 * Gives each configured TopPerson slot its position and the list entry at the same index, in slot
 * order.
 */
using System.Collections.Generic;
using UnityEngine;


public class TopController : MonoBehaviour
{

	[SerializeField]
	List<TopPerson> _persons = new List<TopPerson>();

	public void Initialize(List<TopPersonData> personsData)
	{
		for (int i = 0; i < _persons.Count; i++)
		{
			(_persons[i]).Initialize(i, personsData[i]);
		}
	}
}
