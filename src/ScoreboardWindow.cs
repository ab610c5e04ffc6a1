/*
 * Builds a leaderboard panel. Each call to Open clears the content container, resizes it for the
 * list, then stacks rows from one prefab: a header, one row per score, and a closing message row.
 * The entry at the given index is highlighted before the window is shown, and Close only hides it
 * again.
 */
using UnityEngine;
using MelteDex;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScoreboardWindow : MonoBehaviour
{
    public GameObject ScoreRow;
    public Transform Content;

    public void Open(List<ScoreNameData> leaderBoardList, int index)
    {
        // Rows from an earlier opening are removed, so they don't stack under the new ones.
        for (int i = Content.childCount - 1; i >= 0; i--)
        {
            Destroy(Content.GetChild(i).gameObject);
        }

        float rowHeight = 22;
        // The height covers the entries plus the header, the closing row and one spare row; for
        // example, 5 entries give (5 + 3) * 22 = 176.
        float totalHeight = (leaderBoardList.Count + 3) * rowHeight;

        Content.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalHeight);
        // This is half the height minus 20. For a height of 176 it gives 68, and every later row
        // steps down from here in units of 22.
        float contentTop = totalHeight / 2 - 20;
        float xOffset = 0;

        GameObject nameRow = Instantiate(ScoreRow);
        // The prefab's first three children hold the rank, name and score Text components, in that
        // order.
        nameRow.transform.GetChild(0).GetComponent<Text>().text = "RANK";
        nameRow.transform.GetChild(1).GetComponent<Text>().text = "NAME";
        nameRow.transform.GetChild(2).GetComponent<Text>().text = "SCORE";
        Color textColor = new Color(0.21f, 0.53f, 0.8f);
        nameRow.transform.GetChild(0).GetComponent<Text>().color = textColor;
        nameRow.transform.GetChild(1).GetComponent<Text>().color = textColor;
        nameRow.transform.GetChild(2).GetComponent<Text>().color = textColor;
        // Passing false keeps the prefab's local layout values under the new parent.
        nameRow.transform.SetParent(Content, false);
        nameRow.GetComponent<RectTransform>().anchoredPosition = new Vector2(xOffset, contentTop);

        for(int i = 0; i < leaderBoardList.Count; i++)
        {
            GameObject row = Instantiate(ScoreRow);
            row.transform.GetChild(0).GetComponent<Text>().text = (i+1).ToString();
            row.transform.GetChild(1).GetComponent<Text>().text = leaderBoardList[i].Name;
            // Scores are shown in tenths with one decimal, so 125 becomes "12.5".
            row.transform.GetChild(2).GetComponent<Text>().text = (leaderBoardList[i].Score / 10.0f).ToString("0.0");
            // An index outside the list, such as -1, leaves every row in the default colour.
            if(i == index)
            {
                Color highlightColor = new Color(0.89f, 0.36f, 0.36f);
                row.transform.GetChild(0).GetComponent<Text>().color = highlightColor;
                row.transform.GetChild(1).GetComponent<Text>().color = highlightColor;
                row.transform.GetChild(2).GetComponent<Text>().color = highlightColor;
            }
            row.transform.SetParent(Content, false);
            // Entry i sits (i + 1) row heights below the header.
            row.GetComponent<RectTransform>().anchoredPosition = new Vector2(xOffset, contentTop - rowHeight * (i+1));
        }

        GameObject extraRow = Instantiate(ScoreRow);
        extraRow.transform.GetChild(1).GetComponent<Text>().text = "* YOU CAN DO BETTER!";
        extraRow.transform.GetChild(1).GetComponent<Text>().fontSize = 20;
        extraRow.transform.GetChild(1).GetComponent<Text>().color = textColor;
        extraRow.transform.SetParent(Content, false);
        // The closing row goes one row below the last entry, and only its middle text is set.
        extraRow.GetComponent<RectTransform>().anchoredPosition = new Vector2(xOffset, contentTop - rowHeight * (leaderBoardList.Count + 1));

        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
