/*
 * Holds inspector-assigned sprites, colours, prefabs, materials and the canvas scaler, and
 * publishes itself through the static self in Awake, ahead of other scripts' Start, so they can
 * read these shared assets.
 */
using UnityEngine.UI;
using UnityEngine;

public class GeneralResources : MonoBehaviour
{
    public static GeneralResources self;

    //国家名称对应的武将头像取值
    public enum CountryName
    {
        /// <summary>
        /// Eight country values, with 无 as the first (value 0).
        /// </summary>
        无,
        齐,
        楚,
        燕,
        韩,
        赵,
        魏,
        秦
    };

    /// <summary>
    /// The sizes given here are only default lengths, and values serialized in the inspector
    /// replace them.
    /// </summary>
    public Sprite[] HeroIcon = new Sprite[70];
    public Color[] Hero_BGColor = new Color[10];
    public Sprite[] HeroType = new Sprite[10];
    public Sprite IconCopper;
    public Sprite IconGold;
    public Sprite[] PoetryIcon = new Sprite[3];
    public Sprite[] EquipIcon = new Sprite[32];

    public Sprite[] SoldierIcon = new Sprite[11];
    public Sprite[] ConerIcon = new Sprite[3];
    public Sprite[] BuyButtons = new Sprite[3];
    public Transform[] SoldierPrefabs = new Transform[11];
    public Sprite[] Icon_Frame = new Sprite[3];
    public Sprite Soldier_Slot;
    public Sprite SlotLight_Enable, SlotLight_Disable;

    public Sprite[] FlagSprites = new Sprite[8];
    public Sprite[] FightButton = new Sprite[2];
    //<1,攻城62>,<2,战斗47>,<3,返回60>,<4,跳过67>
    public Sprite[] FightButtonText = new Sprite[5];
    public Material GrayMaterial, NormalMaterial;
    public CanvasScaler UICanvasScaler;
    void Awake()
    {
        self = this;
    }

}
