using UnityEngine;

/// <summary>
/// One open dialog in DialogManager's list: the popup and the modal background made for it.
/// </summary>
public struct Struct_Dialog
{
	public GameObject dialog_panel;
	public GameObject modal_background;

	public Struct_Dialog(GameObject dialog_panel, GameObject modal_background)
	{
		this.dialog_panel = dialog_panel;
		this.modal_background = modal_background;
	}
}
