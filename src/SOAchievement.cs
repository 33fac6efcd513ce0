/*
 * Asset of per-tier arrays: image, title and description shown on panels, and num as each tier's
 * counter threshold.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "Achievement- ", menuName = "Scriptable/AchiEvement")]
public class SOAchievement : ScriptableObject
{
    private TextMeshProUGUI titulo;
    public Texture[] image;
    public string[] title;
    [TextArea]
    public string[] description;

    //Contador de achievementes 
    public int[] num;
    float a;
}
