/*
 * Holds one list entry's display data (file path, bitmap, name, type strings) and optional album,
 * song, PIN and child details, with one constructor per combination of fields a caller fills in.
 * Fields a constructor leaves out stay null or false. No constructor creates namelist, timelist or
 * AlbumList, so they are null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// Serialization covers every field, including bitmap and the nested fileslist entries.
    /// </summary>
    [Serializable()]
    public class Mylistfile
    {
        public string filepath;
        public System.Drawing.Bitmap bitmap;
        public string name;
        public string type;
        public string coverType;

        public string albumname;
        public List<string> songlist;

        public List<string> namelist;
        public List<string> timelist;

        public List<string> AlbumList;

        /// <summary>
        /// Only the eight-argument constructor sets this; every other constructor leaves it false.
        /// </summary>
        public bool NeedPin;//加入Pin碼功能

        public string filenameM;//檔名模式,True為不顯示檔名,False為顯示檔名
        /// <summary>
        /// Child entries of the same type, so entries can nest.
        /// </summary>
        public Mylistfile[] fileslist;

        public Mylistfile(string _filepath, System.Drawing.Bitmap _bitmap, string _name, string _type, string _coverType)
        {
            this.filepath = _filepath;
            this.bitmap = _bitmap;
            this.name = _name;
            this.type = _type;
            this.coverType = _coverType;
        }

        public Mylistfile(string _filepath, System.Drawing.Bitmap _bitmap, string _name, string _type, string _coverType, string _albumname, int arraysize)
        {
            this.filepath = _filepath;
            this.bitmap = _bitmap;
            this.name = _name;
            this.type = _type;
            this.coverType = _coverType;
            this.albumname = _albumname;
            // Allocates arraysize slots that stay null until filled; zero gives an empty array,
            // and a negative size throws OverflowException.
            this.fileslist = new Mylistfile[arraysize];
        }

        public Mylistfile(string _filepath, System.Drawing.Bitmap _bitmap, string _name, string _type, string _coverType, string _filenameM)
        {
            this.filepath = _filepath;
            this.bitmap = _bitmap;
            this.name = _name;
            this.type = _type;
            this.coverType = _coverType;
            this.filenameM = _filenameM;
        }
        public Mylistfile(string _filepath, System.Drawing.Bitmap _bitmap, string _name, string _type, string _coverType, string _filenameM, string _albumname)
        {
            this.filepath = _filepath;
            this.bitmap = _bitmap;
            this.name = _name;
            this.type = _type;
            this.coverType = _coverType;
            this.filenameM = _filenameM;
            this.albumname = _albumname;
        }


        public Mylistfile(string _filepath, System.Drawing.Bitmap _bitmap, string _name, string _type, string _coverType, string _filenameM, bool _isNeedPin, string _albumname)
        {
            this.filepath = _filepath;
            this.bitmap = _bitmap;
            this.name = _name;
            this.type = _type;
            this.coverType = _coverType;
            this.filenameM = _filenameM;
            this.NeedPin = _isNeedPin;
            this.albumname = _albumname;
        }



        //For Music 
        public Mylistfile(string _albumname, string _filepath, System.Drawing.Bitmap _bitmap, string _name, string _type, string _coverType)
        {
            // The album's song list starts with this file's path, which is also kept as filepath.
            this.albumname = _albumname;
            this.songlist = new List<string>();
            songlist.Add(_filepath);
            this.filepath = _filepath;
            this.bitmap = _bitmap;
            this.name = _name;
            this.type = _type;
            this.coverType = _coverType;
        }
        //For Music 
        public Mylistfile(string _albumname, System.Drawing.Bitmap _bitmap, string _type, string _coverType)
        {
            // The song list starts empty here, and filepath, name and filenameM stay null.
            this.albumname = _albumname;
            this.songlist = new List<string>();
            this.bitmap = _bitmap;
            this.type = _type;
            this.coverType = _coverType;
        }

    }
}
