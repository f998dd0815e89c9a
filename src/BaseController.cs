/*
 * Runs a base building: its maximum HP comes from InfoKeeper, looked up by the object's tag.
 * Initialize records its side and chess code. Once its HP reaches zero, it reports the game's end
 * to GameController.
 */
using System.Collections;
using UnityEngine;

public class BaseController : MonoBehaviour
{
    HPManager hPManager;
    bool isCold;
    int chessCode;
    // Start is called before the first frame update
    void Start()
    {
        hPManager = GetComponent<HPManager>();
        StartCoroutine(this.MountInfo());
    }

    IEnumerator MountInfo()
    {
        // Yielding 0 resumes on the next frame, so the lookup runs after this frame's Start calls.
        yield return 0;
        hPManager.SetMaxHP(InfoKeeper.instance.GetInfo(tag).maxHP);
        yield return 0;
    }

    public int ChessCode()
    {
        return chessCode;
    }

    // Update is called once per frame
    void Update()
    {
        if (hPManager.CurrentHP() <= 0)
        {
            // Passes the opposite of this base's side, and repeats every frame while HP stays at
            // or below zero.
            GameController.instance.GameEnd(!isCold);
        }
    }

    public void Initialize(bool cold, int codeForChess)
    {
        isCold = cold;
        chessCode = codeForChess;
    }
}
