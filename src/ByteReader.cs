using UnityEngine;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// ByteReader loads and parses text stored as raw bytes.
/// </summary>

public class ByteReader
{

    #region Fields
    byte[] mBuffer;
    int mOffset = 0;
    #endregion
    
    #region Constructors
    public ByteReader(byte[] bytes) { mBuffer = bytes; }
    
    public ByteReader(TextAsset asset) { mBuffer = asset.bytes; }
    #endregion

    #region Properties
    /// <summary>
    /// Whether the reader has anything left to read.
    /// </summary>
    public bool canRead { get { return (mBuffer != null && mOffset < mBuffer.Length); } }
    #endregion

    #region Methods
    /// <summary>
    /// Read a single line from the buffer.
    /// </summary>
    static string ReadLine (byte[] buffer, int start, int count)
    {
        return Encoding.UTF8.GetString(buffer, start, count);
    }

    /// <summary>
    /// Read a single line from the buffer.
    /// </summary>
    public string ReadLine ()
    {
        // Skips bytes below 32, which include CR, LF and tab. This consumes blank lines and the
        // rest of a CR LF pair, so a line never starts with them.
        var max = mBuffer.Length;
        while (mOffset < max && mBuffer[mOffset] < 32) ++mOffset;
        
        var end = mOffset;
        
        if (end < max)
        {
            // Find the end of the line
            while (true)
            {
                // With no final line break, end moves one past max so the minus one below still
                // keeps the last byte. E.g. "ab" from offset 0: end 3, count 3-0-1=2.
                if (end >= max)
                {
                    ++end;
                    break;
                }
                int ch = mBuffer[end++];
                if (ch == '\n' || ch == '\r') break;
            }

            // Exclude end-of-line characters
            string line = ReadLine(mBuffer, mOffset, end - mOffset - 1);
            mOffset = end;
            return line;
        }
        // Only whitespace control bytes remained, so the reader is moved to the end and returns
        // null.
        mOffset = max;
        return null;
    }

    /// <summary>
    /// Read a single line by splitting the current line using the common '=' character.
    /// </summary>
    public Dictionary<string, string> ReadDictionary ()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        char[] separator = new char[] { '=' };

        while (canRead)
        {
            string line = ReadLine();
            if (line == null) break;

            // Splits at the first '=' only, so a value may itself contain '='. A line with no '=',
            // or with nothing before or after it, is skipped.
            string[] split = line.Split(separator, 2, System.StringSplitOptions.RemoveEmptyEntries);
            if (split.Length == 2)
            {
                string key = split[0].Trim();
                string val = split[1].Trim();
                // A later duplicate key overwrites the earlier value.
                dict[key] = val;
            }
        }
        return dict;
    }
    #endregion
}
