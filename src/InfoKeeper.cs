/*
 * Holds one shared stat table for six chess kinds: Base, Saber, Archer, Assasin, Mage and
 * ArcherTower. The table is filled in Start and looked up by exact name or by index. Enum values
 * double as array indexes, so callers passing numbers, such as ResourceController's cost list and
 * HeroController's summon orders, depend on this order. Because the table is empty until Start
 * runs, readers in other components must not query it before then.
 */
using UnityEngine;


public class InfoKeeper : MonoBehaviour
{
    public static InfoKeeper instance;
    /// <summary>
    /// Values 0 to 5 are the indexes into infos; reordering them changes what every numeric order
    /// means.
    /// </summary>
    private enum ChessList
    {
        Base, Saber, Archer, Assasin, Mage, ArcherTower
    }
    [System.Serializable]
    public class ChessInfo
    {
        public int maxHP;
        public int damage;
        public int searchRange;
        public int attackRange;
        /// <summary>
        /// Defaults to 1 so an entry built without setting it still has a positive interval.
        /// </summary>
        public int attackInterval = 1;
        public bool blinkOnBirth;
        public bool AOE;
        public bool isTower;
        public int cost;
    }
    /// <summary>
    /// Six slots, one per ChessList value, all null until Start fills them.
    /// </summary>
    private ChessInfo[] infos = new ChessInfo[6];
    /// <summary>
    /// The first instance becomes the shared one; any later copy destroys its whole GameObject.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Base is a tower with 50 HP, no damage, no range and no cost.
        infos[(int)ChessList.Base] = new ChessInfo();
        ChessInfo tmp = infos[(int)ChessList.Base];
        tmp.maxHP = 50;
        tmp.damage = 0;
        tmp.searchRange = 0;
        tmp.attackRange = 0;
        tmp.attackInterval = 1;
        tmp.blinkOnBirth = false;
        tmp.AOE = false;
        tmp.isTower = true;
        tmp.cost = 0;

        infos[(int)ChessList.Saber] = new ChessInfo();
        tmp = infos[(int)ChessList.Saber];
        tmp.maxHP = 15;
        tmp.damage = 1;
        tmp.searchRange = 3;
        tmp.attackRange = 1;
        tmp.attackInterval = 1;
        tmp.blinkOnBirth = false;
        tmp.AOE = false;
        tmp.isTower = false;
        tmp.cost = 5;

        infos[(int)ChessList.Archer] = new ChessInfo();
        tmp = infos[(int)ChessList.Archer];
        tmp.maxHP = 6;
        tmp.damage = 3;
        tmp.searchRange = 3;
        tmp.attackRange = 2;
        tmp.attackInterval = 1;
        tmp.blinkOnBirth = false;
        tmp.AOE = false;
        tmp.isTower = false;
        tmp.cost = 8;

        infos[(int)ChessList.Assasin] = new ChessInfo();
        tmp = infos[(int)ChessList.Assasin];
        tmp.maxHP = 8;
        tmp.damage = 3;
        tmp.searchRange = 3;
        tmp.attackRange = 1;
        tmp.attackInterval = 1;
        tmp.blinkOnBirth = true;
        tmp.AOE = false;
        tmp.isTower = false;
        tmp.cost = 12;

        infos[(int)ChessList.Mage] = new ChessInfo();
        tmp = infos[(int)ChessList.Mage];
        tmp.maxHP = 6;
        tmp.damage = 5;
        tmp.searchRange = 2;
        tmp.attackRange = 3;
        // Mage attacks every 2 instead of 1, with area damage, which balances its damage 5 and
        // cost 20.
        tmp.attackInterval = 2;
        tmp.blinkOnBirth = false;
        tmp.AOE = true;
        tmp.isTower = false;
        tmp.cost = 20;

        infos[(int)ChessList.ArcherTower] = new ChessInfo();
        tmp = infos[(int)ChessList.ArcherTower];
        tmp.maxHP = 25;
        tmp.damage = 2;
        tmp.searchRange = 3;
        tmp.attackRange = 3;
        tmp.attackInterval = 1;
        tmp.blinkOnBirth = false;
        tmp.AOE = false;
        tmp.isTower = true;
        tmp.cost = 25;
    }
    /// <summary>
    /// Names are matched exactly and case-sensitively; an unknown name logs an error and returns
    /// null.
    /// </summary>
    public ChessInfo GetInfo(string chessName)
    {
        if(chessName == "Base")
        {
            return infos[(int)ChessList.Base];
        }
        else if(chessName == "Saber")
        {
            return infos[(int)ChessList.Saber];
        }
        else if(chessName == "Archer")
        {
            return infos[(int)ChessList.Archer];
        }
        else if(chessName =="Assasin")
        {
            return infos[(int)ChessList.Assasin];
        }
        else if(chessName == "Mage")
        {
            return infos[(int)ChessList.Mage];
        }
        else if(chessName == "ArcherTower")
        {
            return infos[(int)ChessList.ArcherTower];
        }
        else
        {
            Debug.LogError("Trying to get the info of an non-existing chess " + chessName + "!");
            return null;
        }
    }
    /// <summary>
    /// Index range is 0 to 5; for example 6 or -1 logs an error and returns null.
    /// </summary>
    public ChessInfo GetInfo(int order)
    {
        if(order >= 0 && order < infos.Length)
        {
            return infos[order];
        }
        else
        {
            Debug.LogError("Trying to get the info of an non-existing chess No." + order + "!");
            return null;
        }
    }
}
