/*
 * Pad-style navigation over the buttons of one UI page. Start gathers the buttons whose nearest
 * ControllerPage ancestor is this page, and builds the table mapping inputs to commands. The
 * onShow and onHide messages add the page to and remove it from a shared list, disabling or
 * re-enabling the other pages on the same selection layer. onInput moves the highlight to the
 * nearest suitable button along the pressed axis, runs any mapped command, and rebroadcasts the
 * input as a message on this object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class ControllerPage : MonoBehaviour {

	Button[] myButtons;
	public Button defaultButton;
	[System.NonSerialized] public Button selectedButton;
	/// <summary>
	/// Pages on equal layers exclude each other while shown. A layer of -1 makes this page disable,
	/// and later re-enable, every listed page.
	/// </summary>
	public int selectionLayer;
	
	/// <summary>
	/// The axis that moves the selection; None accepts both Horizontal and Vertical.
	/// </summary>
	[SerializeField] InputType navigation = InputType.None;
	
	/// <summary>
	/// Parallel lists: trigger i maps to function i. A function is either activateSelected or the
	/// name of a public FPI method taking the page's UI element.
	/// </summary>
	[SerializeField] private List<InputType> commandTriggers;
	[SerializeField] private List<string> commandFunctions;
	
	Dictionary<InputType, string> commands = new Dictionary<InputType, string>();
	
	FPI fpi;
	
	bool isEnabled;
	
	UI uiElem;
	
	/// <summary>
	/// Set while the page is just shown; input is ignored until the delayed unTreshold call clears
	/// it.
	/// </summary>
	bool inTreshold;
	
	public static List<ControllerPage> currentControllerPages = new List<ControllerPage>();
	
	[SerializeField] private bool horizontalPriority;
	
	void Start () {
		List<Button> buttonList = new List<Button>(GetComponentsInChildren<Button>());
		List<Button> childButtonList = new List<Button>();
		uiElem = GetComponent<UI>();
		
		foreach(Button btn in buttonList) {
			// Buttons nested under another ControllerPage belong to that page and are removed from
			// this one's list.
			if(!ImHisParent(btn)) {
				childButtonList.Add(btn);
			}
		}
		
		foreach(Button btn2 in childButtonList) {
			buttonList.Remove(btn2);	
		}
		
		fpi = FPI.instance;
		
		int i = -1;
		// The loop runs over commandFunctions' count, so commandTriggers must be at least as long.
		// A repeated trigger keeps its first function.
		while(++i < commandFunctions.Count) {
			if(!commands.ContainsKey(commandTriggers[i])) {
				commands.Add(commandTriggers[i], commandFunctions[i]);
			}
		}
		
		myButtons = buttonList.ToArray();
	}
	
	void onShow() {
		inTreshold = true;
		selectDefault();
		PuppetMaster.WaitToDo(unTreshold, 10, ActiveState.Generic);
		// This page is added to the list only after the loop, so it never disables itself.
		foreach(ControllerPage page in currentControllerPages) {
			if(page.selectionLayer == selectionLayer || selectionLayer == -1) {
				page.disable();
			}
		}
		enable();
		currentControllerPages.Add(this);
	}
	
	void unTreshold() {
		inTreshold = false;
	}
	
	void selectDefault() {
		if(selectedButton != null) {
			selectedButton.SendMessage("onUnhighlight", true, SendMessageOptions.DontRequireReceiver);
		}
		if(defaultButton != null) {
			selectedButton = defaultButton;
			// A default that is unavailable is replaced by its nearest available neighbour on the
			// navigation axis, trying the positive side first.
			checkIfSelectedButtonIsAvailable();
		}
		if(selectedButton != null) {
			selectedButton.SendMessage("onHighlight", true, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void checkIfSelectedButtonIsAvailable() {
		// Requires a non-null selectedButton.
		if(!selectedButton.available) {
			Button previous = selectedButton;
			if(navigation == InputType.Horizontal || navigation == InputType.None) {
				selectedButton = selectNearest(InputType.Horizontal, defaultButton, 1);
				// selectNearest returns the button it was given when nothing qualifies. An
				// unchanged result therefore means the positive side was empty, so the negative
				// side is tried next.
				if(previous == selectedButton) {
					selectedButton = selectNearest(InputType.Horizontal, defaultButton, -1);
				}
			} else {
				selectedButton = selectNearest(InputType.Vertical, defaultButton, 1);
				if(previous == selectedButton) {
					selectedButton = selectNearest(InputType.Vertical, defaultButton, -1);
				}
			}
		}
	}
	
	bool ImHisParent(Button btn) {
		Transform par = btn.transform;

		// Climbs parents until one has a ControllerPage. Start only passes buttons found under
		// this page, so the walk ends at this page or at a nearer one.
		while(par.GetComponent<ControllerPage>() == null) {
			par = par.parent;
		}

		return (par == transform);
	}
	
	public void disable() {
		isEnabled = false;	
	}
	
	public void enable() {
		isEnabled = true;		
	}
	
	public void onInput(InputType type, int inputPolar) {
		if(isEnabled && !inTreshold) {
			// Navigation input moves the selection and returns, so it skips both the commands and
			// the rebroadcast. A polarity of 0 does nothing.
			if(selectedButton != null && (navigation == type || ((navigation == InputType.None) && 
				(type == InputType.Horizontal ||  type == InputType.Vertical)))) {
					if(inputPolar != 0) {
						Button lastButton = selectedButton;
						// The new button highlights itself inside selectNearest. The old one is
						// unhighlighted only if the selection actually moved.
						selectedButton = selectNearest(type, selectedButton, inputPolar);
						if(selectedButton != lastButton) {
							lastButton.SendMessage("onUnhighlight", false, SendMessageOptions.DontRequireReceiver);
						}
						return;
					}
					return;
			}
			
			string command;
			if(commands.TryGetValue(type, out command)) {
				// activateSelected is handled here. Any other command is looked up by name on FPI
				// through reflection and called with this page's UI component.
				if(command == "activateSelected") {
					if(selectedButton!=null) {
					selectedButton.select(false);
						}
				} else {
					fpi.GetType().GetMethod(command).Invoke(fpi,new object[1]{uiElem});
				}
			}
			
			// Navigation input reaches this point only when no button is selected, and it is then
			// re-sent with its polarity. Other inputs are re-sent under their enum name with no
			// argument.
			if(navigation == type || ((navigation == InputType.None) && 
				(type == InputType.Horizontal || type == InputType.Vertical))) {
					SendMessage(type.ToString(), inputPolar, SendMessageOptions.DontRequireReceiver);
			} else {
					SendMessage(type.ToString(), SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Filters myButtons with the axis check. The lambda captures nearestX and nearestY, and each
	/// accepted button tightens them, so a later candidate must stay within 20 of the best found so
	/// far. The last accepted button wins. For example, x offsets of 100 then 60 both pass, because
	/// 60 is not beyond 100+20, and 60 wins. In the order 60 then 100, 100 fails against 60+20, so
	/// 60 wins.
	/// </summary>
	Button selectNearest(InputType inputType, Button selectedButton, int inputPolar) {
		// These start values are large enough that the first qualifying button passes the distance
		// tests.
		float nearestX = 100000;
		float nearestY = 100000;
			
		Vector3 selectedPosition = selectedButton.transform.position;
		Button[] ret;
		// Shoulder input moves the selection horizontally, like the horizontal axis.
		if(inputType == InputType.Horizontal || inputType == InputType.Shoulders) {
			ret = System.Array.FindAll(myButtons, 
				element => checkIfisGoodButtonHorizontal(element,
				selectedPosition,inputPolar, 
				nearestX, out nearestX,
				nearestY, out nearestY));
			// With no candidate, the selection stays put and the caller gets the same button back.
			if(ret.Length == 0) {
				checkForLoop();
				return selectedButton;
			}
			selectedButton = ret[ret.Length -1];
			selectedButton.SendMessage("onHighlight", false, SendMessageOptions.DontRequireReceiver);
		} else {
			ret = System.Array.FindAll(myButtons, 
				element => checkIfisGoodButtonVertical(element,
				selectedPosition,inputPolar, 
				nearestX, out nearestX,
				nearestY, out nearestY));
			if(ret.Length == 0) {
				checkForLoop();
				return selectedButton;
			}
			selectedButton = ret[ret.Length -1];
			selectedButton.SendMessage("onHighlight", false, SendMessageOptions.DontRequireReceiver);
		}
	
		return selectedButton;
	}
	
	void checkForLoop() {
	}
	
	
	/// <summary>
	/// Accepts an enabled, available button lying more than 20 toward the pressed side on x, and no
	/// more than 20 beyond the running best x and y. Without horizontalPriority, it must also be
	/// within 30 on y. Every rejection hands the running bests back unchanged.
	/// </summary>
	bool checkIfisGoodButtonHorizontal(Button obj, Vector3 pos, int polar, float prox, out float proximity, float proxY, out float proximityY) {
		if(!obj.enabled || !obj.available) {
			proximity = prox;
			proximityY = proxY;
			return false;
		}
		float thisX = obj.transform.position.x - pos.x;
		float thisAbsX = Mathf.Abs(thisX);
		// Polarity above 0 needs the button more than 20 to the right; any other polarity needs it
		// more than 20 to the left. Buttons in the same column are therefore never chosen.
		if(thisAbsX > 20f && (thisX > 0) == (polar > 0)) {
			if(prox + 20 < thisAbsX) {
				proximity = prox;
				proximityY = proxY;
				return false;
			}
			float thisY = obj.transform.position.y - pos.y;
			float thisAbsY = Mathf.Abs(thisY);
			if(proxY + 20 < thisAbsY || (thisAbsY > 30 && !horizontalPriority)) {
				proximity = prox;
				proximityY = proxY;
				return false;
			}
			proximity = thisAbsX; 
			proximityY = thisAbsY;
			return true;
		}
		proximity = prox;
		proximityY = proxY;
		return false;
	}
	
	/// <summary>
	/// Mirror of the horizontal check, on y. Here, horizontalPriority is what rejects x offsets
	/// over 30.
	/// </summary>
	bool checkIfisGoodButtonVertical(Button obj, Vector3 pos, int polar, float prox, out float proximity, float proxY, out float proximityY) {
		if(!obj.enabled || !obj.available) {
			proximity = prox;
			proximityY = proxY;
			return false;
		}
		float thisY = obj.transform.position.y - pos.y;
		float thisAbsY = Mathf.Abs(thisY);
		if(thisAbsY > 20f && (thisY > 0) == (polar > 0)) {
			if(proxY + 20 < thisAbsY) {
				proximity = prox;
				proximityY = proxY;
				return false;
			}
			float thisX = obj.transform.position.x - pos.x;
			float thisAbsX = Mathf.Abs(thisX);
			if(prox + 20 < thisAbsX || (thisAbsX > 30 && horizontalPriority)) {
				proximity = prox;
				proximityY = proxY;
				return false;
			}
			proximity = thisAbsX; 
			proximityY = thisAbsY;
			return true;
		}
		proximity = prox;
		proximityY = proxY;
		return false;
	}
	
	/// <summary>
	/// Re-enables every remaining page on the same layer, or all remaining pages when this page's
	/// layer is -1.
	/// </summary>
	void onHide() {
		if(selectedButton != null) {
			selectedButton.SendMessage("onUnhighlight", true, SendMessageOptions.DontRequireReceiver);
		}
		disable();
		currentControllerPages.Remove(this);
		foreach(ControllerPage page in currentControllerPages) {
			if(page.selectionLayer == selectionLayer || selectionLayer == -1) {
				page.enable();
			}
		}
	}
}
