/*
 * Maps integer ids to files listed in a directory whose names are numbers, each file covering the
 * ids from just after the previous file's number up to its own number. The constructor reads the
 * list through GConfigEx.GetFiles, sorts the sections by number and chains their ranges.
 * GetFullPath then scans them for the section that contains an id.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class MultiIntCfgHelper
{
    public CfgFileSection[] allFileInfos;

    public MultiIntCfgHelper(string dir)
    {
        string[] files = GConfigEx.GetFiles(dir);
        if (files == null) { return; }

        List<CfgFileSection> fileList = new List<CfgFileSection>();
        foreach (string f in files)
        {
            fileList.Add(new CfgFileSection(dir, f));
        }

        if (fileList.Count == 0) { return; }

        fileList.Sort();

        // Example: files 100.bytes and 250.bytes give [0-100] and [101-250]; id 180 resolves to
        // the second file, and 300 or -1 to null. A repeated number leaves one of the files with
        // an empty range.
        fileList[0].SetRange(0);

        for (int i = 1; i < fileList.Count; i++)
        {
            fileList[i].SetRange(fileList[i - 1].End + 1);
        }

        allFileInfos = fileList.ToArray();
    }

    public string GetFullPath(int id)
    {
        if (allFileInfos == null)
        {
            return null;
        }

        foreach (var f in allFileInfos)
        {
            if (f.IsLocate(id))
            {
                return f.FullName;
            }
        }

        return null;
    }

    public class CfgFileSection : System.IComparable<CfgFileSection>
    {
        public string Dir;
        public string FileName;
        public string FullName;

        int SectionValue;

        public int Start;
        public int End;

        public CfgFileSection(string dir, string fileName)
        {
            Dir = dir;
            FileName = fileName;

            FullName = Dir + "/" + FileName;

            // The name without its extension must parse as an int, or int.Parse throws and the
            // helper is never built.
            SectionValue = int.Parse(Path.GetFileNameWithoutExtension(fileName));
        }

        public override string ToString()
        {
            return string.Format("[{0}][{1}-{2}]", FullName, Start, End);
        }

        #region IComparable

        public int CompareTo(CfgFileSection obj)
        {
            if (obj == null)
            {
                return -1;
            }

            return this.SectionValue - obj.SectionValue;
        }

        #endregion

        public void SetRange(int start)
        {
            Start = start;
            End = SectionValue;
        }

        public bool IsLocate(int id)
        {
            if (Start <= id && !(End < id))
            {
                return true;
            }

            return false;
        }
    }
}
