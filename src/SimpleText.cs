using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// A line or block of text. Its size is estimated from the character count: characterSize is
/// the world height of a line and a character is half as wide. With delayStutter set, setText
/// reveals the text one character per delayStutter seconds.
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleText")]
public class SimpleText : SimpleGUIMesh
{
	public string text = string.Empty;
	public float delayStutter;
	public float characterSize = 0.25f;
	public TextAlignment textAlignment = TextAlignment.Left;
	public TextAnchor textAnchor = TextAnchor.MiddleCenter;

	protected TextMesh textMesh;
	protected string textShown = string.Empty;
	protected IEnumerator stutter;

	public override void init()
	{
		if (initialized) return;

		base.init();

		// The text keeps an empty mesh so colour changes work as for quads.
		createMesh();
		allocateQuads(0);
		updateMesh();

		textMesh = GetComponent<TextMesh>();
		if (textMesh == null) textMesh = gameObject.AddComponent<TextMesh>();
		showText(text);
		if (parentElem == null || !useAutoLayout) updatePosition();
	}

	public void setText(string s)
	{
		if (s == null) s = string.Empty;
		text = s;
		if (!initialized) return;

		if (stutter != null)
		{
			StopCoroutine(stutter);
			stutter = null;
		}

		if (delayStutter > 0 && s.Length > 0)
		{
			stutter = StutterText();
			StartCoroutine(stutter);
		}
		else
		{
			showText(s);
		}
	}

	/// <summary>
	/// Reveals one more character every delayStutter seconds of real time; setting delayStutter to
	/// 0 meanwhile shows the rest at once. delayStutter is 0 when the text is complete.
	/// </summary>
	protected IEnumerator StutterText()
	{
		int count = 0;
		float timeNext = 0;
		showText(string.Empty);
		while (count < text.Length)
		{
			if (delayStutter <= 0)
			{
				count = text.Length;
			}
			else
			{
				timeNext += SimpleGUI.instance.timeDeltaReal;
				while (timeNext >= delayStutter && count < text.Length)
				{
					timeNext -= delayStutter;
					count++;
				}
			}
			showText(text.Substring(0, count));
			if (count < text.Length) yield return null;
		}
		delayStutter = 0;
		stutter = null;
	}

	protected void showText(string s)
	{
		textShown = s;
		if (textMesh != null) textMesh.text = s;
		calcScreenRect();
	}

	public string getShownText()
	{
		return textShown;
	}

	public void setTextColor(Color c)
	{
		color = c;
	}

	public void setTextAlpha(float alpha)
	{
		color.a = alpha;
	}

	public override void setColor(Color c)
	{
		color = c;
	}

	public void setTextAlignment(TextAlignment alignment)
	{
		textAlignment = alignment;
	}

	public void setTextAnchor(TextAnchor anchor)
	{
		textAnchor = anchor;
	}

	/// <summary>
	/// Longest line times half the line height, by the number of lines.
	/// </summary>
	public override Vector2 getWorldSize()
	{
		if (string.IsNullOrEmpty(textShown)) return Vector2.zero;

		string[] lines = textShown.Split('\n');
		int maxLength = 0;
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i].Length > maxLength) maxLength = lines[i].Length;
		}
		return new Vector2(maxLength * characterSize * 0.5f, lines.Length * characterSize);
	}

	/// <summary>
	/// Word-wraps each paragraph of s at maxChars characters per line; nLines gets the line count.
	/// A word longer than a line gets a line of its own.
	/// </summary>
	public static string splitText(int maxChars, string s, out int nLines)
	{
		StringBuilder sb = new StringBuilder();
		nLines = 0;
		if (s == null) return string.Empty;

		string[] paragraphs = s.Split('\n');
		for (int p = 0; p < paragraphs.Length; p++)
		{
			if (p > 0) sb.Append('\n');
			nLines++;

			int lineLength = 0;
			string[] words = paragraphs[p].Split(' ');
			for (int w = 0; w < words.Length; w++)
			{
				string word = words[w];
				if (lineLength > 0 && lineLength + 1 + word.Length > maxChars)
				{
					sb.Append('\n');
					nLines++;
					lineLength = 0;
				}
				else if (lineLength > 0)
				{
					sb.Append(' ');
					lineLength++;
				}
				sb.Append(word);
				lineLength += word.Length;
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// s1 padded with spaces to width characters, then s2; at least one space separates them.
	/// </summary>
	public static string getTextWithSpacer(string s1, string s2, int width)
	{
		int spaces = width - s1.Length;
		if (spaces < 1) spaces = 1;
		return s1 + new string(' ', spaces) + s2;
	}
}
