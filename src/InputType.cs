/// <summary>
/// One-shot controller inputs that ControllerInterface hands to ControllerPage.
/// </summary>
public enum InputType {
	None,
	Horizontal,
	Vertical,
	Shoulders,
	Confirm,
	Cancel,
	Start,
	Other2
}
