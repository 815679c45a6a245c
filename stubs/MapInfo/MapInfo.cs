// Stand-in for the MapInfo engine, which is not to be had here: only the members that
// ClassSet's csMap calls, with a table's features held in memory by a System.Data.DataTable
// and a selection read back in order.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MapInfo.Data;

namespace MapInfo.Data
{
    /// <summary>The features of one table within a selection.</summary>
    public interface ITableFeatureCollection
    {
        /// <summary>Reads the selected features only.</summary>
        MIDataReader ExecuteReader();
    }

    /// <summary>A map table; its rows are its features. As a selection it holds all of them, or the rows that Select names.</summary>
    public class Table : ITableFeatureCollection
    {
        private readonly DataTable features;
        private readonly int[] rows;

        public Table(DataTable features) : this(features, null)
        {
        }

        private Table(DataTable features, int[] rows)
        {
            this.features = features;
            this.rows = rows;
        }

        public MIDataReader ExecuteReader()
        {
            return new MIDataReader(features, rows ?? Enumerable.Range(0, features.Rows.Count).ToArray());
        }

        /// <summary>The features at these row numbers, as a selection.</summary>
        public ITableFeatureCollection Select(params int[] rows)
        {
            return new Table(features, rows);
        }
    }

    /// <summary>Reads the given features of a table in order.</summary>
    public class MIDataReader
    {
        private readonly DataTable features;
        private readonly int[] rows;
        private int row = -1;

        internal MIDataReader(DataTable features, int[] rows)
        {
            this.features = features;
            this.rows = rows;
        }

        /// <summary>The table's columns; each one's ToString() is its name.</summary>
        public DataColumnCollection Columns
        {
            get { return features.Columns; }
        }

        public bool Read()
        {
            return ++row < rows.Length;
        }

        /// <summary>The value of the current feature; DBNull for a null value, an exception for a column the table lacks.</summary>
        public object GetValue(string name)
        {
            return features.Rows[rows[row]][name];
        }

        public void Close()
        {
        }
    }
}

namespace MapInfo.Tools
{
    public class FeatureSelectedEventArgs : EventArgs
    {
        public FeatureSelectedEventArgs(params ITableFeatureCollection[] selection)
        {
            Selection = new List<ITableFeatureCollection>(selection);
        }

        public List<ITableFeatureCollection> Selection { get; private set; }
    }
}
