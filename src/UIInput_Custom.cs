using UnityEngine;

/// <summary>
/// Very simple key-triggered input field. There are many different ways of creating input fields, but most of them are
/// quite elaborate. This one is deliberately simple, and can be used to grab text for a single button function, such as
/// choose save name, or chat. For more complex input setups you may want to consider using your own script in combination
/// with the UILabel.inputValue property.
/// </summary>

[AddComponentMenu("NGUI/UI/Input Field")]
public class UIInput_Custom : UIInput
{
	public UIInput_Custom(){
	}

	/// <summary>
	/// The text is appended straight to the label, and mValue is extended by the newly inserted
	/// piece so it holds the whole field.
	/// </summary>
	protected override void Insert (string text)
	{
		label.text += text;
		mValue += text;
		UpdateLabel();
		ExecuteOnChange();
	}
}
