/*
 * Builds two character sets from the line-break rule text assets: characters that must not begin a
 * line and characters that must not end one. The class then answers membership queries against
 * those sets. Awake fills the sets before publishing the static instance, and the rules from all
 * assets are merged into the same two sets.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class TextManager : MonoBehaviour
{
    public TextAsset[] LineBreakRules;

    #region public properties

    public static TextManager instance { get; private set; }

    #endregion

    #region private fields

    private HashSet<char> m_LiteralsNotPermittedInTheLineStart;
    private HashSet<char> m_LiteralsNotPermittedInTheLineEnd;
    #endregion


    private void Awake()
    {
        InitGlyphData();
        instance = this;
    }
    private void OnDestroy()
    {
        instance = null;
    }

    public bool IsNotPermittedInTheLineStart(char _Value)
    {
        return m_LiteralsNotPermittedInTheLineStart.Contains(_Value);
    }
    public bool IsNotPermittedInTheLineEnd(char _Value)
    {
        return m_LiteralsNotPermittedInTheLineEnd.Contains(_Value);
    }

    private void InitGlyphData()
    {
        m_LiteralsNotPermittedInTheLineStart = new HashSet<char>();
        m_LiteralsNotPermittedInTheLineEnd = new HashSet<char>();

        foreach (var item in LineBreakRules)
        {
            // Null slots in the LineBreakRules array are skipped.
            if (item == null)
            {
                continue;
            }

            // Example: the text "x\n).,\n([" yields the start set {')', '.', ','} and the end set
            // {'(', '['}.
            string d = item.text;
            // Expected layout: line 0 is ignored, line 1 lists characters barred at line start,
            // line 2 those barred at line end. Carriage returns of CRLF files are dropped.
            string[] lines = d.Replace("\r", string.Empty).Split(new char[] { '\n' });

            if (lines.Length < 3)
            {
                Print.LogWarning("Line break rules are missing");
                continue;
            }

            string notPermittedInTheLineStart = lines[1];
            string notPermittedInTheLineEnd = lines[2];
            if (string.IsNullOrEmpty(notPermittedInTheLineStart) || string.IsNullOrEmpty(notPermittedInTheLineEnd))
            {
                Print.LogWarning("Line break rules are empty");
                continue;
            }

            // The HashSet collapses characters repeated within one asset or across assets.
            foreach (var literal in notPermittedInTheLineStart)
            {
                if (!m_LiteralsNotPermittedInTheLineStart.Contains(literal))
                {
                    m_LiteralsNotPermittedInTheLineStart.Add(literal);
                }
            }
            // ignore space
            m_LiteralsNotPermittedInTheLineStart.Remove(' ');

            foreach (var literal in notPermittedInTheLineEnd)
            {
                if (!m_LiteralsNotPermittedInTheLineEnd.Contains(literal))
                {
                    m_LiteralsNotPermittedInTheLineEnd.Add(literal);
                }
            }
            // ignore space
            m_LiteralsNotPermittedInTheLineEnd.Remove(' ');
        }
    }
}
