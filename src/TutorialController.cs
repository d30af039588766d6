/*
 * Runs a paused, step-by-step tutorial overlay. Show pauses the game and builds the step list.
 * Each step sets the message, popup position and optional arrow. When a step refers to a UI
 * element, that element is moved under this object temporarily and its own button advances the
 * tutorial instead of the general clicker. OnClick first undoes the current step, advances the
 * index, toggles the movement stick on the first steps, and on the last step saves completion and
 * resumes play.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour {
    [Header("pos: x, pos: y, rt: z")]
    public Vector3[] arrow_values;
    public Vector2[] popup_positions;
    public Text message;
    public RectTransform arrow;

    public GameObject[] icons;
    public RectTransform upgrages;
    public RectTransform window;
    public RectTransform[] whale_menu;

    public Button clicker;
    public RectTransform popup;

    /// <summary>
    /// One tutorial step; arrow_value is split into position and rotation by the two properties.
    /// </summary>
    private class TutorialStep {
        public string message = string.Empty;
        public Vector3 arrow_value = new Vector3();
        public Vector2 ArrowPosition {
            get {
                return new Vector2(arrow_value.x, arrow_value.y);
            }
        }
        public Vector3 ArrowRotation {
            get {
                return new Vector3(0,0,arrow_value.z);
            }
        }

        public bool show_arrow = true;
        public RectTransform refered_object = null;
        public GameObject icons_parent = null;
        public Vector2 popup_position;
    }
    List<TutorialStep> steps;

    /// <summary>
    /// Messages are indexed by number; entry 6 is never used by InitSteps.
    /// </summary>
    string[] messages = new string[] {
        "Welcome to the Bird Simulator, now you are officially a bird. Enjoy!", //0
        "It’s easy to control your bird. Use the left joystick to move it left/right or forward/backward.", //1
        "Use slider to fly.", //2
        "Use attack button to attack.", //3
        "You have health indicator hunger. Your bird needs to eat, if your hunger indicator is getting low your health will start to decrease. ",
        "Health indicator is very important, if it’s getting low your bird feels bad, and will die if indicator will get to zero. ", //5
        "-",
        "Mind the thirst indicator. You need to find water and drink to refill it. ",
        "For completing missions you will get gold. You can spend gold to upgrade your bird.",
        "Hit the bird icon to access main menu", //9
        "Here you can check all of your parameters and your current mission.",
        "You can also check your babies and companions here.", //11
        "To make companions you must reach 5th level. To make babies you must reach 10th level.",
        "In order to make companion or baby you need to find another bird and hit appropriate button.",
        "Here you can also upgrade your bird. Earn gold and spend it for upgrades wisely.",
        "Good luck!" //15
    };

    /// <summary>
    /// Arrow values use the same index as their message, so arrow_values needs at least 15 entries
    /// and popup_positions at least 2. A step that sets no popup_position gets Vector2.zero.
    /// </summary>
    void InitSteps() {
        steps = new List<TutorialStep>();
        steps.Add(new TutorialStep() {
            message = messages[0],
            show_arrow = false
        });
        steps.Add(new TutorialStep() {
            message = messages[1],
            arrow_value = arrow_values[1],
            popup_position = popup_positions[0]
        });
        steps.Add(new TutorialStep() {
            message = messages[2],
            arrow_value = arrow_values[2],
            popup_position = popup_positions[0]
        });
        steps.Add(new TutorialStep() {
            message = messages[3],
            arrow_value = arrow_values[3],
            popup_position = popup_positions[0]
        });
        steps.Add(new TutorialStep() {
            message = messages[4],
            arrow_value = arrow_values[4],
            popup_position = popup_positions[0]
        });
        steps.Add(new TutorialStep() {
            message = messages[5],
            arrow_value = arrow_values[5],
            popup_position = popup_positions[0]
        });
        steps.Add(new TutorialStep() {
            message = messages[7],
            arrow_value = arrow_values[7],
            popup_position = popup_positions[0]
        });
        steps.Add(new TutorialStep() {
            message = messages[8],
            popup_position = popup_positions[1],
            show_arrow = false
        });
        steps.Add(new TutorialStep() {
            message = messages[9],
            arrow_value = arrow_values[9],
            refered_object = ReferedObjectctive(),
            popup_position = popup_positions[1]
        });
        steps.Add(new TutorialStep() {
            message = messages[10],
            arrow_value = arrow_values[10],
        });
        steps.Add(new TutorialStep() {
            message = messages[11],
            arrow_value = arrow_values[11],
            popup_position = popup_positions[1]
        });
        steps.Add(new TutorialStep() {
            message = messages[12],
            show_arrow = false,
            popup_position = popup_positions[1]
        });
        steps.Add(new TutorialStep() {
            message = messages[13],
            show_arrow = false,
            popup_position = popup_positions[1]
        });
        steps.Add(new TutorialStep() {
            message = messages[14],
            arrow_value = arrow_values[14],
            refered_object = upgrages,
            popup_position = popup_positions[1]
        });
        steps.Add(new TutorialStep() {
            message = messages[15],
            show_arrow = false,
            popup_position = popup_positions[1]
        });
    }

    /// <summary>
    /// Returns the last active element in whale_menu, or null if none are active.
    /// </summary>
    RectTransform ReferedObjectctive () {
        RectTransform referedObjective = null;
        foreach (RectTransform element in whale_menu) {
            if(element.gameObject.activeSelf) {
                referedObjective = element; 
            }
        }
        return referedObjective;
    }


    /// <summary>
    /// Steps are rebuilt on every Show. The step counter is not reset here, so it continues from
    /// its current value.
    /// </summary>
    public void Show () {
       MainConroller.Instance.Pause();
        InitSteps();
        gameObject.SetActive(true);
        ShowStep();
    }
    /// <summary>
    /// ClosePreviousStep must run before the increment because it reads steps[step] to undo the
    /// step being left.
    /// </summary>
    [ContextMenu("NwxtStep")]
    public void OnClick () {
        ClosePreviousStep();
        step ++;
        if (step == 1) {
            MainConroller.Instance.MCR.ShowStick(true);
        }
        if (step == 2) {
            MainConroller.Instance.MCR.ShowStick(false);
        }
        // Past the last step, marks the tutorial done, saves, hides both panels and resumes play.
        if (step == steps.Count) {
            StaticData.Tutorial = true;
            StaticData.Save();
            gameObject.SetActive(false);
            window.gameObject.SetActive(false);
            MainConroller.Instance.Play();
            return;
        }
        ShowStep();
    }
    int step;

	void Update () {
	}

    /// <summary>
    /// Saved hierarchy position of the referred object, restored when its step closes.
    /// </summary>
    Transform previous_parent;
    int previous_sibling_index;
    void ShowStep () {

        TutorialStep current_step = steps[step];
        message.text = current_step.message;

        popup.anchoredPosition = current_step.popup_position;

        arrow.gameObject.SetActive(current_step.show_arrow);

        if (current_step.show_arrow) {
            arrow.anchoredPosition = current_step.ArrowPosition;
            arrow.eulerAngles = current_step.ArrowRotation;
        }

        if (current_step.icons_parent != null) {
            current_step.icons_parent.SetActive(true);
        }

        // The referred object is moved under this transform and its button advances the tutorial.
        // The general clicker is disabled so only that button moves on.
        if (current_step.refered_object != null) {
            previous_parent = current_step.refered_object.parent;
            previous_sibling_index = current_step.refered_object.GetSiblingIndex();
            current_step.refered_object.SetParent(transform);

            Button b = current_step.refered_object.GetComponent<Button>();
            b.onClick.AddListener(OnClick);
            clicker.enabled = false;
        }
    }
    /// <summary>
    /// Undoes what ShowStep did for the current step: hides its icons and returns the referred
    /// object to its saved parent, sibling index and button listeners.
    /// </summary>
    void ClosePreviousStep () {
        TutorialStep previous_step = steps[step];
        if (previous_step.icons_parent != null) {
            previous_step.icons_parent.SetActive(false);
        }

        if (previous_step.refered_object != null) {
      
            previous_step.refered_object.SetParent(previous_parent);
            previous_step.refered_object.SetSiblingIndex(previous_sibling_index);
            Button b = previous_step.refered_object.GetComponent<Button>();
            b.onClick.RemoveListener(OnClick);
            clicker.enabled = true;
        }
    }
}
