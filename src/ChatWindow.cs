/*
 * Spawns chat lines from a prefab under Content and tracks them in three lists. Confirmed lines
 * are capped at MaxLines. Temporary lines are kept paired with their text, and temporary lines
 * whose server copy has come in move to an arrived list. InsertChatLines adds confirmed lines and
 * moves any temporary line with matching text into that list, which RemoveTemporaryChatlines
 * destroys later. Show, Hide and ScrollToBottom act on the canvas group and scroll view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A scrolling list of chat lines under Content; a line the player sent shows at once as a temporary line until the
// server's copy of it arrives.
public class ChatWindow
{
    private const string LINE_PREFAB = "Prefabs/UI/MainMenu/ChatScreen/ChatLine";

    private CanvasGroup CanvasGroup;
    private ScrollRect ScrollRect;
    private RectTransform Content;
    private ChatWindowScript Script;
    /// <summary>
    /// Cap on confirmed lines only; temporary lines never count toward it.
    /// </summary>
    private int MaxLines = 50;

    private List<GameObject> Lines = new List<GameObject>();
    /// <summary>
    /// The same text may appear more than once; each arriving message claims only the first match.
    /// </summary>
    private List<KeyValuePair<string, GameObject>> TemporaryLines = new List<KeyValuePair<string, GameObject>>();
    private List<GameObject> ArrivedTemporaryLines = new List<GameObject>();

    public ChatWindow(CanvasGroup canvasGroup, ScrollRect scrollRect, RectTransform content, ChatWindowScript script, ChatWindowHolderModeEnum mode)
    {
        CanvasGroup = canvasGroup;
        ScrollRect = scrollRect;
        Content = content;
        Script = script;
    }

    /// <summary>
    /// Passes STREAM mode, then overrides the default cap of 50.
    /// </summary>
    public ChatWindow(CanvasGroup canvasGroup, ScrollRect scrollRect, RectTransform content, ChatWindowScript script, int maxLines)
        : this(canvasGroup, scrollRect, content, script, ChatWindowHolderModeEnum.STREAM)
    {
        MaxLines = maxLines;
    }

    public void Show()
    {
        UIManager.Instance.ToggleCanvasGroup(CanvasGroup, true);
    }

    public void Hide()
    {
        UIManager.Instance.ToggleCanvasGroup(CanvasGroup, false);
    }

    public void InsertChatLines(List<ChatMessage> messages)
    {
        foreach (ChatMessage message in messages)
        {
            // Matches on the message text alone, ignoring the sender, so the text must equal what
            // was passed to InsertTemporaryChatLine.
            int temporary = TemporaryLines.FindIndex(t => t.Key == message.text);
            if (temporary >= 0)
            {
                // The line is not destroyed yet and stays visible beside its server copy until
                // RemoveTemporaryChatlines runs.
                ArrivedTemporaryLines.Add(TemporaryLines[temporary].Value);
                TemporaryLines.RemoveAt(temporary);
            }
            // The name is wrapped in <b> tags for the Text component's rich text.
            GameObject line = CreateLine(string.Format("<b>{0}</b>: {1}", message.name, message.text));
            if (line != null)
            {
                Lines.Add(line);
            }
        }
        // Trims once after the whole batch, e.g. 48 lines plus 5 new with a cap of 50 drops the 3
        // oldest.
        TrimLines();
    }

    public void InsertTemporaryChatLine(string text)
    {
        GameObject line = CreateLine(text);
        if (line != null)
        {
            // Kept out of Lines, so TrimLines never removes a temporary line.
            TemporaryLines.Add(new KeyValuePair<string, GameObject>(text, line));
        }
    }

    // Drops the temporary lines whose message has come back from the server.
    public void RemoveTemporaryChatlines()
    {
        foreach (GameObject line in ArrivedTemporaryLines)
        {
            GameObject.Destroy(line);
        }
        ArrivedTemporaryLines.Clear();
    }

    public void Clear()
    {
        foreach (GameObject line in Lines)
        {
            GameObject.Destroy(line);
        }
        foreach (KeyValuePair<string, GameObject> line in TemporaryLines)
        {
            GameObject.Destroy(line.Value);
        }
        Lines.Clear();
        TemporaryLines.Clear();
        // Runs last so that lines already moved to the arrived list are destroyed as well.
        RemoveTemporaryChatlines();
    }

    public void SetMaxLines(int maxLines)
    {
        MaxLines = maxLines;
        // Lowering the cap trims the oldest lines at once; raising it brings nothing back.
        TrimLines();
    }

    public void ScrollToBottom()
    {
        if (ScrollRect)
        {
            // Rebuilds the layout first so that the content size includes newly added lines; 0 is
            // the bottom of a vertical ScrollRect.
            Canvas.ForceUpdateCanvases();
            ScrollRect.verticalNormalizedPosition = 0f;
        }
    }

    public bool IsDragging()
    {
        return Script != null && Script.IsDragging;
    }

    private GameObject CreateLine(string text)
    {
        // A failed spawn returns null, and the callers then neither show nor track a line.
        GameObject line = ResourceManager.Instance.SpawnResource(LINE_PREFAB);
        if (line != null)
        {
            // Passing false keeps the prefab's local layout under Content instead of its world
            // position.
            line.transform.SetParent(Content, false);
            Text lineText = line.GetComponentInChildren<Text>();
            if (lineText)
            {
                lineText.text = text;
            }
        }
        return line;
    }

    private void TrimLines()
    {
        // Removes from the front, which holds the oldest line, since lines are appended in arrival
        // order.
        while (Lines.Count > MaxLines)
        {
            GameObject.Destroy(Lines[0]);
            Lines.RemoveAt(0);
        }
    }
}
