/*
 * Shows GameController's EnemySpeedOverride every frame and steps it by 0.1 either way; "##.##"
 * prints 1.25 as "1.25" and 0.5 as ".5".
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedUpPanel : MonoBehaviour
{
    public Text speedText;

    void Start()
    {

    }

    void Update()
    {
        speedText.text = GameController.Instance.EnemySpeedOverride.ToString("##.##");
    }

    public void OnSpeedUp()
    {
        GameController.Instance.EnemySpeedOverride += 0.1f;
    }

    public void OnSpeedDown()
    {
        GameController.Instance.EnemySpeedOverride -= 0.1f;
    }
}
