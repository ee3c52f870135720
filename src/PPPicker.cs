/*
 * Holds the state of one word picker in the naming menus. It points at the IPTextPicker list that
 * the menus open and shut and at the scroll view that they rewind after filling the list, and
 * keeps the word last chosen in nameString. updatedString turns true once a word has been chosen
 * or preloaded, which the publish menu requires of every picker.
 */
using UnityEngine;

public class PPPicker : MonoBehaviour
{
	public IPTextPicker ipPicker;
	public UIScrollView scroller;
	public string nameString;
	public bool updatedString;
}
