/*
 * Displays one rank row: a medal icon for ranks 1 to 3 (hidden otherwise), plus rank, name and
 * score text.
 */
using UnityEngine;

public class RankPanelRankItem : MonoBehaviour
{
    [SerializeField]
    UISprite m_rankSpr;
    [SerializeField]
    UILabel m_rankLbl;
    [SerializeField]
    UILabel m_nameLbl;
    [SerializeField]
    UILabel m_scoreLbl;

    public void SetInfo(int rank, string name, int score)
    {
        switch (rank)
        {
            case 1:
                m_rankSpr.gameObject.SetActive(true);
                m_rankSpr.spriteName = "Icon12";
                break;
            case 2:
                m_rankSpr.gameObject.SetActive(true);
                m_rankSpr.spriteName = "Icon13";
                break;
            case 3:
                m_rankSpr.gameObject.SetActive(true);
                m_rankSpr.spriteName = "Icon14";
                break;
            default:
                m_rankSpr.gameObject.SetActive(false);
                break;
        }

        // The "#" format writes nothing for 0, so a rank of 0 shows blank, while "#0" shows a
        // score of 0 as "0".
        m_rankLbl.text = rank.ToString("#");
        m_nameLbl.text = name;
        m_scoreLbl.text = score.ToString("#0");
    }
}
