/*
 * Fills a caller-supplied DataTable with car code and SIM code pairs taken from the features
 * picked in a MapInfo map selection. Each table in the selection is opened with a reader and its
 * records are walked one by one. A record adds a row only when its table has a cSimCode column and
 * that value is not null. The int result tells the caller whether rows were found (1), none were
 * found (0), or reading failed (2); pselectflag is not read.
 */
using System;
using System.Windows;
using System.Data;
using mapData;
using MapInfo.Data;
using MapInfo.Tools;
using ClassBasic;
using ClassCS;

namespace ClassSet
{
    public class csMap:ClassMapDu
    {
        /// <summary>
        /// 地图选择车辆
        /// </summary>
        /// <param name="e">选择集</param>
        /// <param name="pselectflag">车辆选择模式</param>
        /// <param name="pdt">返回的DataTable</param>
        /// <returns>返回成功还是失败</returns>
        public int mapCarSelect(FeatureSelectedEventArgs e,int pselectflag,DataTable pdt)
        {
            // Clearing first means the table holds only this selection's rows; its first two
            // columns must take car code and then SIM code, the order the ItemArray below fills
            // them.
            pdt.Rows.Clear();
            string pfieldname = "";
            string psimcode = "";
            string pcarcode = "";
            MIDataReader tbr = null;
            try
            {
                if (e.Selection.Count > 0)
                {
                    foreach (ITableFeatureCollection tt in e.Selection)
                    {
                        tbr = tt.ExecuteReader();
                        while (tbr.Read())
                        {
                            for (int i = 0; i < tbr.Columns.Count; i++)
                            {
                                pfieldname = tbr.Columns[i].ToString();
                                // Names are compared upper-cased, so a column named "CSIMCODE"
                                // also matches; tables without this column are still read but add
                                // no rows.
                                if (pfieldname.ToUpper() == "cSimCode".ToUpper())
                                {
                                    Object pvalue;
                                    pvalue = tbr.GetValue("cSimCode");

                                    psimcode = pvalue.ToString();
                                    try
                                    {
                                        // The car code is read in its own try block, so a table
                                        // without cCarCode still yields SIM rows, with an empty
                                        // car code, instead of failing the whole call.
                                        pcarcode = tbr.GetValue("cCarCode").ToString();
                                    }
                                    catch
                                    {
                                        pcarcode = "";
                                    }

                                    // ToString on DBNull gives an empty string, so the null test
                                    // on the raw value is what keeps records without a SIM out of
                                    // the table.
                                    if (pvalue is System.DBNull)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        DataRow dr = pdt.NewRow();
                                        dr.ItemArray = new Object[] { pcarcode,psimcode};
                                        pdt.Rows.Add(dr);
                                    }

                                }
                            }
                        }
                        tbr.Close();
                    }
                }
               
                // For example, a selection whose only SIM values are null leaves pdt empty and
                // returns 0.
                if (pdt.Rows.Count > 0)
                {
                    return 1;
                }
                return 0;
            }
            catch
            {
                // Only the reader open at the failure is closed here, and any rows added before
                // the failure stay in pdt even though 2 is returned.
                if (tbr != null) tbr.Close();
                return 2;
            }
        }
    }
}
