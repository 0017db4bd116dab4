/*
 * Wraps file access for loading and saving text through shared static state, so only one file is
 * open at a time and each open call first closes the previous one. Text from Resources or
 * StreamingAssets is read whole and split into a line array consumed through a cursor, while disk
 * files are read line by line through a StreamReader. A line placed in mWorkingString is then
 * handed to the parse methods, and a few helpers pull attribute values and tag contents out of
 * single XML-like lines.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;
using static cFile;

			
public class cFile
{        
	private static StreamReader mStreamReader = null;
    private static StreamWriter mStreamWriter = null;
	private static string[] mReadStrings = null;
	private static bool mReadStringsActive = false;
    private static int mReadStringsCurrentLineIndex = 0;
    public static string mWorkingString = "";
	public static void path_EnsureExists(string pathIn)
	{
		if(!Directory.Exists(pathIn))
		{
			Directory.CreateDirectory(pathIn);
		}
	}
	/// <summary>
	/// Checks files only, so a directory at the path gives false.
	/// </summary>
	public static bool path_DoesPathExist(string pathIn)
	{
		return File.Exists(pathIn);
    }
	public static bool path_Raname(string pathIn, string newPathIn)
	{
		// A missing source returns false without touching the destination; File.Move itself throws
		// if the destination already exists.
		if(!File.Exists(pathIn))
		{
			return false;
		}
        File.Move(pathIn, newPathIn);
        return true;
	}
    public static void closeFile()
    {
        if (cFile.mStreamReader != null)
        {
            cFile.mStreamReader.Close();
            cFile.mStreamReader = null;
        }
        if (cFile.mStreamWriter != null)
        {
            cFile.mStreamWriter.Close();
            cFile.mStreamWriter = null;
        }
		cFile.mReadStringsActive = false;
    }
	public static byte[] readAllFileByteData(string pathIn)
	{
		if(!cFile.path_DoesPathExist(pathIn))
		{
			return null;
		}
		return File.ReadAllBytes(pathIn);
	}
    /// <summary>
    /// Each parse method passes mWorkingString by reference to the matching cUtil parser with the
    /// same delimiter, so each call works on whatever the previous call left in it.
    /// </summary>
    public static string parseSub()
    {
		return cUtil.parseSub(ref cFile.mWorkingString, "ï");
    }
    public static int parseInt()
    {
        return cUtil.parseSubInt(ref cFile.mWorkingString, "ï");
    }
    public static long parseLong()
    {
        return cUtil.parseSubLong(ref cFile.mWorkingString, "ï");
    }
    public static float parseFloat()
    {
        return cUtil.parseSubFloat(ref cFile.mWorkingString, "ï");
    }
    public static bool parseBool()
    {
        return cUtil.parseSubBool(ref cFile.mWorkingString, "ï");
    }
    public static bool parseFirstCharAsBool()
    {
        return (cUtil.parseFirstChar(ref cFile.mWorkingString) == '1');
    }
    public static char parseFirstChar()
    {
        return cUtil.parseFirstChar(ref cFile.mWorkingString);
    }    
    public static bool openFile_Read_FromResourceFolder(string pathIn)
    {
		TextAsset assetTemp = (TextAsset)Resources.Load(pathIn);
		if(assetTemp == null)
		{
			cUtil.log("Resource file not loaded! path=" + pathIn);
			return false;
		}
		cFile.closeFile();
		// Splitting on '\n' alone leaves a trailing '\r' on lines from files with Windows line
		// endings, and a final newline yields an empty last entry.
		cFile.mReadStrings = assetTemp.text.Split('\n');
		cFile.mReadStringsCurrentLineIndex = 0;
		cFile.mReadStringsActive = true;
		return true;
    }
    public static bool openFile_Read_FromStreamingAssets(string pathIn, string extensionIn)
    {
        cFile.closeFile();
        // The extension is appended as given, with no dot added.
        StreamReader reader = new StreamReader(Application.streamingAssetsPath + "//" + pathIn + extensionIn);
        string strTemp = reader.ReadToEnd();
		reader.Close();
        cFile.mReadStrings = strTemp.Split('\n');
        cFile.mReadStringsCurrentLineIndex = 0;
        cFile.mReadStringsActive = true;
        return true;
	}
	public static bool openFile_Read_FromResourceFolder(TextAsset textAssetIn)
	{
		cUtil.log("LOADING TEXTASSET");
		if (textAssetIn == null)
		{
			cUtil.log("Resource file not loaded!");
			return false;
		}
		cFile.closeFile();
		cFile.mReadStrings = textAssetIn.text.Split('\n');
		cUtil.log("Number of parsed lines=" + (cFile.mReadStrings == null ? "-1" : cFile.mReadStrings.Length.ToString()));
		cFile.mReadStringsCurrentLineIndex = 0;
		cFile.mReadStringsActive = true;
		return true;
	}
    public static bool openFile_Read_FromDisk(string pathIn)
    {
        cFile.closeFile();
		if(!cFile.path_DoesPathExist(pathIn))
		{
			return false;
		}
		// closeFile has already cleared mReadStringsActive, so read_GetLineFromDisk reads from
		// this stream.
		cFile.mStreamReader = new StreamReader(pathIn, Encoding.UTF8);
		if (cFile.mStreamReader == null)
        {
            cUtil.log("ERROR: Could NOT open file! Path=" + pathIn);
            return false;
        }
        return (mStreamReader != null);
    }
    public static bool read_GetLineAsCurrent()
    {
        // Reading past the last line returns false and leaves mWorkingString as it was.
        if (cFile.mReadStringsCurrentLineIndex >= cFile.mReadStrings.Length)
        {
            return false;
        }
        // The cursor is advanced first and the line is read at the previous index, so afterwards
        // the cursor points at the next unread line.
        cFile.mReadStringsCurrentLineIndex++;
        cFile.mWorkingString = cFile.mReadStrings[cFile.mReadStringsCurrentLineIndex - 1];
		return (cFile.mWorkingString != null);
    }
    public static string read_GetLine()
    {
        if (cFile.mReadStringsCurrentLineIndex >= cFile.mReadStrings.Length)
        {
            return null;
        }
        cFile.mReadStringsCurrentLineIndex++;
        return cFile.mReadStrings[cFile.mReadStringsCurrentLineIndex - 1];
    }
    public static bool read_GetLine(ref string stringIn)
    {
        if (cFile.mReadStringsCurrentLineIndex >= cFile.mReadStrings.Length)
        {
            return false;
        }
        cFile.mReadStringsCurrentLineIndex++;
        stringIn = cFile.mReadStrings[cFile.mReadStringsCurrentLineIndex - 1];
        return (stringIn != null);
    }
    public static bool read_GetLineFromDisk(ref string stringIn)
    {
        // Array mode takes precedence, so this method also works after the resource and
        // StreamingAssets openers.
        if (cFile.mReadStringsActive)
        {
            if (cFile.mReadStringsCurrentLineIndex < cFile.mReadStrings.Length)
            {
                stringIn = cFile.mReadStrings[cFile.mReadStringsCurrentLineIndex];
                cFile.mReadStringsCurrentLineIndex++;
                return true;
            }
            stringIn = null;
            return false;
        }        
        try
        {
            // At end of stream ReadLine gives null while the method still returns true, so callers
            // must stop on a null line.
            stringIn = cFile.mStreamReader.ReadLine();            
        }
        catch(Exception e)
        {
            return false;
        }
        return true;
    }
    public static void read_GetLineFromDisk_AsCurrent()
    {
        // Needs a stream opened by openFile_Read_FromDisk; at end of stream mWorkingString becomes
        // null.
        cFile.mWorkingString = cFile.mStreamReader.ReadLine();
    }
    public static bool openFile_Write(string pathIn, bool appendIn = false)
    {
        cFile.closeFile();
        // With appendIn false an existing file is overwritten, and the writer stays open until
        // closeFile closes it.
        cFile.mStreamWriter = new StreamWriter(pathIn, appendIn, Encoding.UTF8);
        if (cFile.mStreamWriter == null)
        {
            cUtil.log("ERROR: Could NOT open file! Path=" + pathIn);
            return false;
        }
        return (mStreamWriter != null);
    }    
    public static void write_WriteLine(string stringIn)
    {
        cFile.mStreamWriter.WriteLine(stringIn);
    }
    public static void write_WriteLine(ref string stringIn)
    {
        cFile.mStreamWriter.WriteLine(stringIn);
    }
    public static bool xml_DoesElementExist(ref string lineIn, string elementNameIn)
    {
        // A match at position 0 does not count, so the name must follow at least one character,
        // such as the opening '<'.
        return (lineIn.IndexOf(elementNameIn) >= 1);
    }
    public static string xml_GetValue(ref string lineIn, string valNameIn)
    {
        valNameIn += "=";
        int first = 0;
        int last = 0;
        first = lineIn.IndexOf(valNameIn, 0);
        if (first < 0)
        {
            // A missing attribute gives an empty string here, and xml_GetValueInt gives 0 in the
            // same case.
            return "";
        }
        // Skips the name, the '=' and the opening quote: for name="abc" the match is at 0, first
        // becomes 6, and the closing quote at 9 yields abc.
        first += 1 + valNameIn.Length;
        last = lineIn.IndexOf("\"", first);
        return lineIn.Substring(first, last - first);
    }
    public static int xml_GetValueInt(ref string lineIn, string valNameIn)
    {
        valNameIn += "=";
        int first = 0;
        int last = 0;
        first = lineIn.IndexOf(valNameIn, 0);
        if (first < 0)
        {
            return 0;
        }
        first += 1 + valNameIn.Length;
        last = lineIn.IndexOf("\"", first);
        return int.Parse(lineIn.Substring(first, last - first));
    }
    public static string xml_GetTagContent(ref string lineIn, string tagIn)
    {
        int first = 0;
        int last = 0;
        first = lineIn.IndexOf(tagIn, 0);
        if (first < 0)
        {
            return "";
        }
        // Skips the tag text plus one more character: tagIn "<id" on <id>5</id> gives first 4, and
        // the "</" at 5 yields 5.
        first += 1 + tagIn.Length;
        last = lineIn.IndexOf("</", first);
        return lineIn.Substring(first, last - first);
    }
    public static int xml_GetTagContentInt(ref string lineIn, string tagIn)
    {
        int first = 0;
        int last = 0;
        first = lineIn.IndexOf(tagIn, 0);
        if (first < 0)
        {
            return 0;
        }
        first += 1 + tagIn.Length;
        last = lineIn.IndexOf("</", first);
        return int.Parse(lineIn.Substring(first, last - first));
    }
}
