/*
 * Checks csSet and csMap against the rows loaded from db/data.sql, with one fact per feature.
 * Login replaces the static csPublic.pdsUser, so any fact that reads user-bound data logs in
 * first. Update facts write through csSet and read the row back with GetDt, and the route fact
 * deletes and inserts 车辆线路 rows, so the results depend on the state of that database. Col joins
 * one column into a comma string, so order and values are checked in one assertion.
 */
using System;
using System.Data;
using System.Linq;
using ClassSet;
using MapInfo.Data;
using MapInfo.Tools;
using Xunit;

namespace ClassSet.Tests
{
    /// <summary>
    /// 每项功能一个测试,对db/data.sql的数据;同一类中按顺序运行
    /// </summary>
    public class csSetTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each fact, so each fact gets its own csSet.
        /// </summary>
        private readonly csSet set = new csSet();

        /// <summary>
        /// Login with no arguments leaves DictUser empty, which the user-car fact uses to make
        /// getDictCar fail.
        /// </summary>
        private static void Login(params int[] users)
        {
            // A fresh DataSet is needed because adding a second table named DictUser to the old
            // one would throw DuplicateNameException.
            ClassCS.csPublic.pdsUser = new DataSet();
            DataTable dt = ClassCS.csPublic.pdsUser.Tables.Add("DictUser");
            dt.Columns.Add("iNo_User", typeof(int));
            foreach (int user in users)
            {
                dt.Rows.Add(user);
            }
        }

        private static string Col(DataTable dt, string column)
        {
            // A DBNull value joins as an empty string; for example, a null car code after A2 gives
            // "A2,".
            return string.Join(",", dt.Rows.Cast<DataRow>().Select(r => r[column]));
        }

        private DataRow Row(string sql)
        {
            // Only the first row is returned, and a query that returns no rows throws here.
            return set.GetDt("row", sql).Rows[0];
        }

        [Fact]
        public void CompanyParentIsOrderedWithKey()
        {
            DataTable dt = set.getCompanyParent().Tables["DICTCOMPANYPARENT"];
            // Parent numbers come back in descending order, 2 then 1.
            Assert.Equal("2,1", Col(dt, "noparent"));
            Assert.Single(dt.PrimaryKey);
        }

        [Fact]
        public void CompanyDeptFiltersDropAtZero()
        {
            // Company 0 and department -1 give every company and department.
            DataSet all = set.getCompanyDept(0, -1);
            Assert.Equal(new[] { "DictCompany", "DictDept", "DictCarGroup", "DictCarType", "DICTCOMPANYPARENT" }, all.Tables.Cast<DataTable>().Select(t => t.TableName));
            Assert.Equal("1,2", Col(all.Tables["DictCompany"], "ino_company"));
            Assert.Equal("3,1,2", Col(all.Tables["DictDept"], "nodept"));
            // Company 2 with department 3 narrows each table to one row.
            DataSet one = set.getCompanyDept(2, 3);
            Assert.Equal("2", Col(one.Tables["DictCompany"], "ino_company"));
            Assert.Equal("3", Col(one.Tables["DictDept"], "nodept"));
        }

        [Fact]
        public void BranchCarsAreThoseOfTheBranch()
        {
            Assert.Equal("京A003", Col(set.getDictCar(2), "ccarcode"));
            Assert.Equal(2, set.getDictCar(1).Rows.Count);
        }

        [Fact]
        public void DeptCarsFollowTheFilters()
        {
            Assert.Equal("京A001,京A002", Col(set.ReturnDictDetCar(1, 0), "ccarcode"));
            Assert.Equal("京A003", Col(set.ReturnDictDetCar(0, 3), "ccarcode"));
            // With both filters at 0, all three cars are returned.
            Assert.Equal(3, set.ReturnDictDetCar(0, 0).Rows.Count);
        }

        [Fact]
        public void UserCarsNeedALoggedInUser()
        {
            Login(1);
            DataTable dt = set.getDictCar("", 0).Tables["DictCar"];
            Assert.Equal("京A001,京A002", Col(dt, "ccarcode"));
            // The car list leaves photo data null; getCarPhoto fetches it by number.
            Assert.All(dt.Rows.Cast<DataRow>(), r => Assert.True(r.IsNull("BCARPHOTO")));
            Login();
            // With no DictUser row, reading the user fails with IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => set.getDictCar("", 0));
        }

        [Fact]
        public void DriversAllAndOfTheUser()
        {
            DataTable all = set.getCarManAll().Tables["DICTDRIVER"];
            Assert.Equal("D01,D02,D03", Col(all, "cdrivercode"));
            Assert.All(all.Rows.Cast<DataRow>(), r => Assert.True(r.IsNull("BPHOTO")));
            Login(2);
            DataTable mine = set.getCarMan().Tables["DICTDRIVER"];
            Assert.Equal("D03", Col(mine, "cdrivercode"));
            // Unlike getCarManAll, the user's driver list keeps the BPHOTO column.
            Assert.True(mine.Columns.Contains("BPHOTO"));
        }

        [Fact]
        public void CarDictionaries()
        {
            Assert.Equal(new[] { "DICTCARGROUP", "DICTCARTYPE", "DICTGPSVT", "DICTFUEL" }, set.getCarOther().Tables.Cast<DataTable>().Select(t => t.TableName));
            Assert.Equal(2, set.getDictRoute().Tables["DICTROUTE"].Rows.Count);
            Assert.Equal("移动,联通", Col(set.getdictsp(), "cspname"));
        }

        [Fact]
        public void PhotosByNumber()
        {
            Assert.Equal(new byte[] { 10, 11 }, set.getCarPhoto(1).Rows[0]["bcarphoto"]);
            Assert.Equal(new byte[] { 1, 2 }, set.getDriverPhoto(1).Rows[0]["bphoto"]);
            // An unknown number yields an empty table, not an exception.
            Assert.Equal(0, set.getCarPhoto(99).Rows.Count);
            Assert.Equal(0, set.getDriverPhoto(99).Rows.Count);
        }

        [Fact]
        public void ZoneCarLinks()
        {
            // A car may appear once for each area it is linked to.
            Assert.Equal("京A001,京A002,京A001", Col(set.getRELA_GPSCAR_AREA(), "ccarcode"));
            Assert.Equal("京A001", Col(set.getGps_Car_SensitiveArea(), "ccarcode"));
            Assert.Equal("京A002", Col(set.getGps_Car_Parking(), "ccarcode"));
        }

        [Fact]
        public void AlertUpdateMapsTypeAndCopiesGeometry()
        {
            // 列表位置与ITYPE:0→-1,1→0,2→1,其他→0
            foreach (int[] indexType in new[] { new[] { 0, -1 }, new[] { 1, 0 }, new[] { 2, 1 }, new[] { 7, 0 } })
            {
                // The apostrophe in the name tests quoting, and the two times are later stored as
                // "0805" and "1730", hours then minutes.
                set.UpdateAlert("O'Brien", "m", "c", 1, new DateTime(2026, 1, 1, 8, 5, 0), new DateTime(2026, 1, 2, 17, 30, 0), indexType[0]);
                Assert.Equal(indexType[1], Row("select itype from 区域报警 where mi_prinx=1")[0]);
            }
            DataRow row = Row("select * from 区域报警 where mi_prinx=1");
            Assert.Equal(new object[] { "O'Brien", "m", "c", "Pen (3, 24, 12432) Brush (1, 0, 16777215)", 1, "0805", "1730" },
                new[] { "name", "memo", "code", "mi_style", "iflag", "ctimebegin", "ctimeend" }.Select(c => row[c]));
            // The extra argument 5 makes the geometry get copied, and geoloc then reads back as
            // the three bytes 5, 5, 5.
            set.UpdateAlert("区域", "m", "c", 1, DateTime.Today, DateTime.Today, 2, 5);
            Assert.Equal(new byte[] { 5, 5, 5 }, Row("select geoloc from 区域报警 where mi_prinx=1")[0]);
        }

        [Fact]
        public void SensitiveUpdate()
        {
            // The argument order differs from the column order: "add" goes to cadd, "tel" to ctel
            // and "c" to ccode.
            set.UpdateSensitive("O'Brien", "m", "c", 1, "add", "tel");
            DataRow row = Row("select * from 敏感信息点 where mi_prinx=1");
            Assert.Equal(new object[] { "O'Brien", "m", "add", "tel", "c", "Symbol (\"GOLF1-32.BMP\",0,24,0)" },
                new[] { "cname", "cmemo", "cadd", "ctel", "ccode", "mi_style" }.Select(c => row[c]));
        }

        [Fact]
        public void ParkingUpdateAndItsErrorReachTheCaller()
        {
            // The code comes before the memo here, and the parent is passed as the text "2" but
            // stored as the integer 2.
            set.UpdateCarParking("O'Brien", "c", "m", "2", 1);
            DataRow row = Row("select * from 停车范围 where mi_prinx=1");
            Assert.Equal(new object[] { "O'Brien", "m", "c", 2 }, new[] { "cparkname", "cparkmemo", "cparkcode", "noparent" }.Select(c => row[c]));
            // A parent of "x" cannot become a number, and the database error reaches the caller
            // uncaught.
            Assert.Throws<Npgsql.PostgresException>(() => set.UpdateCarParking("p", "c", "m", "x", 1));
        }

        [Fact]
        public void RouteUpdateAndHighestKey()
        {
            set.RunSql("delete from 车辆线路");
            // With an empty table the result is 1; after inserting keys 3 and 7 it is the highest
            // key, 7.
            Assert.Equal(1, set.getCarRoutePrinx());
            set.RunSql("insert into 车辆线路 (mi_prinx) values (3), (7)");
            Assert.Equal(7, set.getCarRoutePrinx());
            set.UpdateCarRoute("O'Brien", "京A001", "m", 7);
            DataRow row = Row("select * from 车辆线路 where mi_prinx=7");
            Assert.Equal(new object[] { "O'Brien", "京A001", "m", "Pen (2, 65, 27552)", 1 }, new[] { "name", "ccarcode", "memo", "mi_style", "iflag" }.Select(c => row[c]));
        }

        /// <summary>
        /// Builds an empty target with the two columns that mapCarSelect fills.
        /// </summary>
        private static DataTable Pairs()
        {
            DataTable pdt = new DataTable();
            pdt.Columns.Add("cCarCode");
            pdt.Columns.Add("cSimCode");
            return pdt;
        }

        [Fact]
        public void MapSelectsTheUsersCars()
        {
            Login(1);
            DataTable pdt = Pairs();
            Table cars = new Table(set.getDictCar("", 0).Tables["DictCar"]);
            // A return of 1 means at least one pair was written.
            Assert.Equal(1, new csMap().mapCarSelect(new FeatureSelectedEventArgs(cars), 0, pdt));
            Assert.Equal("京A001,京A002", Col(pdt, "cCarCode"));
            Assert.Equal("13900000001,13900000002", Col(pdt, "cSimCode"));
        }

        [Fact]
        public void MapSelectReadsTheLastColumnSkipsNullSimAndReportsErrors()
        {
            DataTable features = Pairs();
            features.Rows.Add("A1", "139");
            // A2 has no SIM code, so it is skipped and only A1 is written.
            features.Rows.Add("A2", DBNull.Value);
            DataTable pdt = Pairs();
            csMap map = new csMap();
            Assert.Equal(1, map.mapCarSelect(new FeatureSelectedEventArgs(new Table(features)), 0, pdt));
            Assert.Equal("A1", Col(pdt, "cCarCode"));
            Assert.Equal("139", Col(pdt, "cSimCode"));

            features.Rows.RemoveAt(0);
            // pdt still held A1 from the earlier call, so an empty result here shows the target is
            // cleared before it is refilled.
            Assert.Equal(0, map.mapCarSelect(new FeatureSelectedEventArgs(new Table(features)), 0, pdt));
            Assert.Equal(0, pdt.Rows.Count);

            features.Rows.Add("A3", "138");
            DataTable narrow = new DataTable();
            narrow.Columns.Add("cCarCode");
            // A target without cSimCode makes mapCarSelect return 2.
            Assert.Equal(2, map.mapCarSelect(new FeatureSelectedEventArgs(new Table(features)), 0, narrow));
        }

        [Fact]
        public void MapSelectReadsOnlyTheSelectedFeaturesAndNoEarlierCarCode()
        {
            DataTable features = Pairs();
            features.Rows.Add("A1", "139");
            features.Rows.Add("A2", "138");
            DataTable simOnly = new DataTable();
            simOnly.Columns.Add("cSimCode");
            simOnly.Rows.Add("137");
            DataTable pdt = Pairs();
            // Select(1) limits the first table to A2, and the second table has only a SIM code, so
            // its row gets an empty car code rather than A2's.
            Assert.Equal(1, new csMap().mapCarSelect(new FeatureSelectedEventArgs(new Table(features).Select(1), new Table(simOnly)), 0, pdt));
            Assert.Equal("A2,", Col(pdt, "cCarCode"));
            Assert.Equal("138,137", Col(pdt, "cSimCode"));
        }
    }
}
