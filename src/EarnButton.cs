/*
 * A click subscribes GiveReward and asks MIBEVO_Show for a rewarded ad; completion adds 100 gold
 * and saves. GiveReward, Deative and OnDisable all unsubscribe, so a reward is only paid after a
 * click. The V key grants the reward directly.
 */
using UnityEngine;
using UnityEngine.UI;



public class EarnButton : MonoBehaviour
{

    public Text rewardText, moneyText;
    private Button earnButton;


    void GiveReward()
    {
        StaticData.GoldCurrent += 100;
        StaticData.Save();

        moneyText.text = StaticData.GoldCurrent.ToString();
        Debug.Log("GiveReward");
        MIBEVO_Show.IncentivizedComplited -= GiveReward;
    }

    void OnEnable()
    {
        if (earnButton == null)
        {
            earnButton = gameObject.GetComponent<Button>();
        }

        // Clearing first keeps a single handler however often the button is enabled.
        earnButton.onClick.RemoveAllListeners();
        earnButton.onClick.AddListener(EarnButtonHandler);

    }

    public void Deative()
    {
        MIBEVO_Show.IncentivizedComplited -= GiveReward;
    }


    void OnDisable()
    {
        MIBEVO_Show.IncentivizedComplited -= GiveReward;
        Debug.Log("Close earnButton");
    }

    public void EarnButtonHandler()
    {
        MIBEVO_Show.IncentivizedComplited += GiveReward;
        MIBEVO_Show.Instance.ShowIncentivized();
    }

    void Update()
    {
        // Updated every frame to follow whether an ad is available.
        earnButton.interactable = MIBEVO_Show.IncentivizedAvailable;

        if (Input.GetKeyDown(KeyCode.V))
        {
            GiveReward();
        }
    }
}
