/*
 * Marks this button as the selected one: every child of its parent becomes interactable, then this
 * button is disabled. Each of those children needs a Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetInActive : MonoBehaviour {

	public void GetParentObject ()	
	
	{
		Transform parentButton = GetComponent<Button>().transform.parent.transform;
		foreach(Transform btn in parentButton){
			btn.GetComponent<Button>().interactable = true;
		}
		GetComponent<Button>().interactable = false;
	}

}
