/*
 * Turns native note and photo records into managed lists and finds the items of one snapshot that
 * are missing from another. NotesData.Parse walks a native array of note records and builds one
 * Note per record, while Photo.Parse copies fields from a single native photo record and converts
 * its UTF-8 string pointers. The subtraction operators keep each item of the left list that has no
 * op_Equality match in the right list. Two EventArgs classes carry transfer counters and a
 * strategy choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceService
{
    public class NotesData
    {
        public List<Note> notes;

        public NotesData()
        {
            this.notes = new List<Note>();
        }

        public void Clear()
        {
            this.notes.Clear();
        }

        /// <summary>
        /// Keeps a's order and duplicates, and each Contains call scans all of b, so the cost grows
        /// as a's count times b's count. Example: a = {x, y, x} and b = {y} gives {x, x}.
        /// </summary>
        public static NotesData operator -(NotesData a, NotesData b)
        {
            if (a.notes.Count == 0) return new NotesData();
            NotesData result = new NotesData();
            foreach (Note note in a.notes)
            {
                if (!b.Contains(note)) result.notes.Add(note);
            }

            return result;
        }

        public void Add(Note param) 
        {
            this.notes.Add(param);
        }

        public bool Contains(Note param)
        {
            foreach (Note note in this.notes)
            {
                // The comparison is called on param, so param's op_Equality decides the match.
                if (param.op_Equality(note)) return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false only for a null pointer, and then the existing list is left untouched.
        /// Otherwise the list is replaced, and a NoteCount of zero or less leaves it empty and
        /// returns true.
        /// </summary>
        unsafe public bool Parse(Notes* param)
        {
            if (param == null) return false;
            this.notes.Clear();
            int i = 0;
            int noteCount = 0;
            // The guard is needed because the do-while runs its body once before testing, so a
            // count of 0 would still read one record without it.
            if (0 < param->NoteCount)
            {
                do
                {
                    noteCount++;
                    this.notes.Add(new Note((ZpNote*)((byte*)param->Notes + i)));
                    // Each native note record is 24 bytes, so the byte offset from param->Notes
                    // steps by 24; a change in the native record layout must change this stride.
                    i += 24;
                } while (noteCount < param->NoteCount);
            }

            return true;
        }
    }

    public enum AlbumType
    {
    }

    public enum PhotoType
    {
    }

    public enum PhotoExtName
    {
    }

    public class Photo
    {
        public AlbumType albumType;

        public PhotoType photoType;

        public PhotoExtName extName;

        public string albumUUID;

        public int photoId;

        public Int64 dateCreated;

        public Int64 imageSize;

        public int dataSize;

        public double duration;

        public string remotePath;

        unsafe public byte* data;

        /// <summary>
        /// Parse stores the native pointer it was given here, and the Photo keeps only the fields
        /// it copied.
        /// </summary>
        unsafe public Photos* sourceData;

        unsafe public Photo(Photos* param)
        {
            this.Parse(param);
        }

        /// <summary>
        /// Resets the scalar and string fields and data, but leaves albumType, photoType, extName
        /// and sourceData unchanged.
        /// </summary>
        unsafe public void Clear()
        {
            this.albumUUID = "";
            this.photoId = 0;
            this.dateCreated = 0;
            this.imageSize = 0;
            this.dataSize = 0;
            this.duration = 0;
            this.remotePath = "";
            this.data = null;
        }

        /// <summary>
        /// Compares seven fields with exact equality, including duration as a double. The enum
        /// fields, data and sourceData are not compared, so two photos that differ only in type
        /// count as equal.
        /// </summary>
        public bool op_Equality(Photo param)
        {
            if (param.albumUUID == this.albumUUID &&
                param.photoId == this.photoId &&
                param.dateCreated == this.dateCreated &&
                param.imageSize == this.imageSize &&
                param.dataSize == this.dataSize &&
                param.duration == this.duration &&
                param.remotePath == this.remotePath
                ) return true;

            return false;
        }

        unsafe public bool Parse(Photos* param)
        {
            this.Clear();
            
            // albumUUID and remotePath arrive as native addresses held in a uint, and zero is
            // mapped to "" without calling the converter.
            uint ptr = param->albumUUID;

            this.albumUUID = (ptr != 0) ? Module1.FromUtf8ToString(ptr) : "";
            
            this.photoId = param->photoId;
            
            this.dateCreated = param->dateCreated;
            
            this.imageSize = param->imageSize;
            
            this.dataSize = param->dataSize;
            
            this.duration = param->duration;
            
            ptr = param->remotePath;
            
            this.remotePath = (ptr != 0) ? Module1.FromUtf8ToString(ptr) : "";
            
            this.sourceData = param;

            return true;
        }
    }

    public class PhotosData
    {
        public List<Photo> photos;

        public PhotosData()
        {
            this.photos = new List<Photo>();
        }

        public void Clear()
        {
            this.photos.Clear();
        }

        /// <summary>
        /// Works like the NotesData operator: the result holds the photos of a that have no
        /// op_Equality match in b, in a's order and with duplicates kept.
        /// </summary>
        public static PhotosData operator -(PhotosData a, PhotosData b)
        {
            if (a.photos.Count == 0) return new PhotosData();
            PhotosData result = new PhotosData();
            foreach (Photo item in a.photos)
            {
                if (!b.Contains(item)) result.photos.Add(item);
            }

            return result;
        }

        public void Add(Photo param)
        {
            this.photos.Add(param);
        }

        public bool Contains(Photo param)
        {
            foreach (Photo photo in this.photos)
            {
                if (param.op_Equality(photo)) return true;
            }

            return false;
        }

    }

    public class TransferProgressChangedArgs : EventArgs
    {
        /// <summary>
        /// Every counter starts at zero and Message starts empty, so a handler can read them before
        /// any progress is reported.
        /// </summary>
        public TransferProgressChangedArgs() {
            this.CurrentCount = 0;
            this.TotalCount = 0;
            this.CurrentSize = 0;
            this.TotalSize = 0;
            this.Progress = 0;
            this.Message = "";
        }

        public int CurrentCount;

        public int TotalCount;

        public Int64 CurrentSize;

        public Int64 TotalSize;

        public double Progress;

        public string Message;
    }

    public enum TransferStrategy
    {
        Skip
    }

    public class AskForTransferStrategyArgs : EventArgs
    {
        /// <summary>
        /// DataNames is not assigned here, so it stays null until a caller sets it.
        /// </summary>
        public AskForTransferStrategyArgs() {
            this.Strategy = TransferStrategy.Skip;
            this.Datatype = "";
            this.DataName = "";
            this.StrategyIsForAll = false;
        }

        public TransferStrategy Strategy;

        public string Datatype;

        public List<string> DataNames;

        public string DataName;

        public bool StrategyIsForAll;
    }
}
