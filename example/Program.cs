/*
 * Logs in a user, fetches that user's cars, offers the whole car table to mapCarSelect as one
 * selection, and prints each car and SIM code pair written into selected, followed by the return
 * code.
 */
using System;
using System.Data;
using ClassSet;
using MapInfo.Data;
using MapInfo.Tools;

namespace Example
{
    /// <summary>
    /// 调用示例:登录用户(参数,缺省1)的车辆放入地图表并全部选中,打印mapCarSelect返回的车辆
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // 登录:填写当前用户
            DataTable user = ClassCS.csPublic.pdsUser.Tables.Add("DictUser");
            user.Columns.Add("iNo_User", typeof(int));
            // The user number is the first argument, or 1 without one; int.Parse throws on
            // non-numeric text.
            user.Rows.Add(args.Length > 0 ? int.Parse(args[0]) : 1);

            // getDictCar reads the user from pdsUser, so the login row must be added first.
            DataTable cars = new csSet().getDictCar("", 0).Tables["DictCar"];
            // selected needs both columns; the tests show that a target without cSimCode makes
            // mapCarSelect return 2.
            DataTable selected = new DataTable();
            selected.Columns.Add("cCarCode");
            selected.Columns.Add("cSimCode");
            int result = new csMap().mapCarSelect(new FeatureSelectedEventArgs(new Table(cars)), 0, selected);

            foreach (DataRow dr in selected.Rows)
            {
                Console.WriteLine(dr[0] + "\t" + dr[1]);
            }
            Console.WriteLine("mapCarSelect: " + result);
        }
    }
}
