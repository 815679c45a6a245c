/*
 * Loads the dictionary tables of a vehicle GPS system (companies, departments, cars, drivers,
 * routes, map areas) into DataSets and DataTables through the inherited GetDtKey and GetDt, and
 * writes edits to map objects through RunSql. The read methods create their result before
 * querying, catch any exception, show it in a message box and return what they have, which may be
 * empty or only partly filled; ReturnDictDetCar and the update methods catch nothing, so errors
 * reach the caller. getCarMan and getDictCar(string,int) read the current user number from the
 * first row of ClassCS.csPublic.pdsUser's DictUser table, so that table must be loaded before they
 * are called. The update methods build their SQL by joining strings, passing each text value
 * through SqlText first.
 */
using System;
using ClassBasic;
using System.Windows.Forms;
using System.Data;

namespace ClassSet
{
    /// <summary>
    /// 系统设置,系统字典设置
    /// </summary>
    public class csSet:csBasic
    {
        #region 单位与机构管理
        /// <summary>
        /// 获取字典单位相关信息
        /// </summary>
        /// <returns>返回DataSet</returns>
        public DataSet getCompanyParent()
        {
            // The DataSet exists before the query runs, so a failed query still returns an empty
            // DataSet rather than null; callers should check that the table is present before
            // using it.
            DataSet ds = new DataSet();
            try
            {
                //控股公司
                ds.Tables.Add(this.GetDtKey("DICTCOMPANYPARENT", "select * from DICTCOMPANYPARENT order by IORDER"));
            }
            catch (Exception ee)
            {
                // The error is shown and swallowed here, so the caller gets the empty DataSet with
                // no sign of failure except the message box.
                MessageBox.Show("获取字典信息失败getCompanyParent()..." + ee.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return ds;
        }

        /// <summary>
        /// 获取字典单位相关信息
        /// </summary>
        /// <returns>返回DataSet</returns>
        public DataSet getCompanyDept(int pnocompany,int pnodept)
        {
            DataSet ds = new DataSet();
            try
            {              
                // "Where 1=1" lets each optional filter be appended as " AND ..." in the same way;
                // for example, pnocompany=5 gives "select * from DictCompany Where 1=1 AND
                // INO_COMPANY=5", while zero or a negative number adds no filter and returns every
                // company.
                string sql = "select * from DictCompany Where 1=1";
                if (pnocompany>0)
                {
                    sql = sql + " AND INO_COMPANY=" + pnocompany;
                }
                //单位
                ds.Tables.Add(this.GetDtKey("DictCompany", sql));

                // The same string is reused for the department query; pnodept=0 returns every
                // department, sorted by cDeptName.
                sql = "select * from DictDept Where 1=1";
                if (pnodept > 0)
                {
                    sql = sql + " AND NoDept=" + pnodept;
                }
                sql = sql + " order by cDeptName";
                //部门
                ds.Tables.Add(this.GetDtKey("DictDept", sql));

                //车辆编组
                ds.Tables.Add(this.GetDt("DictCarGroup", "select * from dictcargroup order by iorder"));

                //车辆类型
                ds.Tables.Add(this.GetDtKey("DictCarType", "select * from dictcartype order by cCarTypeName"));

                //控股公司
                ds.Tables.Add(this.GetDtKey("DICTCOMPANYPARENT", "select * from DICTCOMPANYPARENT order by iorder"));

            }
            catch (Exception ee)
            {
                // Tables added before the failing query stay in the DataSet, so a failure at the
                // car type query returns DictCompany, DictDept and DictCarGroup but not the last
                // two tables.
                MessageBox.Show("获取字典信息失败getCompanyDept()..." + ee.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return ds;
        }


        /// <summary>
        /// 返回分支机构车辆基本信息
        /// </summary>
        /// <returns></returns>
        public DataTable getDictCar(int pNoParent)
        {
            // If the query fails, the caller gets this empty table, not null.
            DataTable dt = new DataTable();
            try
            {
                // pNoParent is passed beside the @p0 placeholder instead of being joined into the
                // SQL text, as the other methods here do.
                dt = this.GetDtKey("DictCar", "select * from UV_GPS_DICTCAR where NoParent=@p0", pNoParent);
             

            }
            catch (Exception ee)
            {
                MessageBox.Show("获取分支机构车辆信息失败getDictCar()..." + ee.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return dt;
        }

        #endregion

        #region 人员管理
        /// <summary>
        /// 获取字典人员信息
        /// </summary>
        /// <returns>返回DataSet</returns>
        public DataSet getCarManAll()
        {
            DataSet ds = new DataSet();
            try
            {
                //人员信息
                ds.Tables.Add(this.GetDtKey("DICTDRIVER", "select  nodriver,isex, cdrivercode,cdrivername,ibirthday,cphone,cadd,cmemo,iworkdate,cidcardcode,nosa,cnp,cdriliccode,cdricartype,idrifristdate,ilifedate,noparent,nocompany from DICTDRIVER d "));
                // The select list leaves out the photo, so an empty byte-array BPHOTO column is
                // added to give the table the full shape; getDriverPhoto reads the photo for one
                // driver.
                DataColumn dcb = new DataColumn("BPHOTO", System.Type.GetType("System.Byte[]"));
                // Reached only when the query succeeded; otherwise the DataSet holds no DICTDRIVER
                // table at all.
                ds.Tables["DICTDRIVER"].Columns.Add(dcb);
                
            }
            catch (Exception ee)
            {
                MessageBox.Show("获取字典信息失败getCarMan()..." + ee.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return ds;
        }
        /// <summary>
        /// Returns the same driver columns as getCarManAll, but only for drivers of cars linked to
        /// the current user in gps_usercardict.
        /// </summary>
        public DataSet getCarMan()
        {
            DataSet ds = new DataSet();
            try
            {
                //人员信息
                string sql = "select  distinct(cdrivercode),isex, d.nodriver,cdrivername,ibirthday,cphone,cadd,cmemo,iworkdate,cidcardcode,nosa,cnp,cdriliccode,cdricartype,";
                    sql+="idrifristdate,ilifedate,d.noparent,d.nocompany from DICTDRIVER d ";
                    sql+=" left join dictcar c on c.nodriver=d.nodriver";
                    sql+=" left join gps_usercardict u on u.nocar=c.nocar";
                    // Filtering on u.ino_user drops every driver with no car linked to this user,
                    // even though the joins are left joins. An empty DictUser table makes Rows[0]
                    // throw inside the try, which ends in the message box.
                    sql+=" where u.ino_user="+ ClassCS.csPublic.pdsUser.Tables["DictUser"].Rows[0]["iNo_User"].ToString();
                ds.Tables.Add(this.GetDtKey("DICTDRIVER", sql));
                DataColumn dcb = new DataColumn("BPHOTO", System.Type.GetType("System.Byte[]"));
                ds.Tables["DICTDRIVER"].Columns.Add(dcb);

            }
            catch (Exception ee)
            {
                MessageBox.Show("获取字典信息失败getCarMan()..." + ee.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return ds;
        }
        #endregion

        #region 获取保存车辆字典
        /// <summary>
        /// 获取保存车辆字典
        /// </summary>
        /// <returns></returns>
        public DataSet getCarOther()
        {
            DataSet ds = new DataSet();
            try
            {
                // The four lookup tables for editing a car; a failure partway leaves the tables
                // already added in the returned DataSet.
                ds.Tables.Add(this.GetDtKey("DICTCARGROUP", "select * from DICTCARGROUP order by iorder"));
                ds.Tables.Add(this.GetDtKey("DICTCARTYPE", "select * from DICTCARTYPE"));
                ds.Tables.Add(this.GetDtKey("DICTGPSVT", "select * from DICTGPSVT"));
                ds.Tables.Add(this.GetDtKey("DICTFUEL", "select * from DICTFUEL"));
            }
            catch (Exception ee)
            {
                MessageBox.Show("获取字典信息失败getCarOther()..." + ee.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information); 
            }
            return ds;
        }

        /// <summary>
        /// 获取线路
        /// </summary>
        /// <returns>返回所有线路</returns>
        public DataSet getDictRoute()
        {
            DataSet ds = new DataSet();
            try
            {
                // Every route is returned, with no filter and no ordering.
                ds.Tables.Add(this.GetDtKey("DICTROUTE", "select * from DictRoute"));
            }
            catch (Exception ee)
            {
                MessageBox.Show("获取线路字典信息失败getDictRoute()..." + ee.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return ds;
        }

        /// <summary>
        /// 获取要显示车辆信息
        /// </summary>
        /// <param name="pcompanycode">pcompanycode</param>
        /// <param name="pnodept">pnodept</param>
        /// <returns></returns>
        public DataSet getDictCar(string pcompanycode, int pnodept)
        {
            DataSet ds = new DataSet();
            // The car column list is built outside the try block, together with the user filter
            // below.
            string sql = "select d.nocar,d.csimcodesmall,d.nodept,d.nocargroup,d.ccarcode,nocartype,nodriver,nodeliveryman,cenginecode,novt,csimcode,";
            sql += "csimpassword,ivtinterval,icarcontent,ccardesc,ccarbuydate,ccarmemo,icarstatus,dfx,dfy,prio,noroute1,noroute2,noroute3,noroute4,noroute5,";
            sql += "fodometer,noroute,nocompany,fspeed,idirection,ccomminfo,isystime,istatus,ivtcommtime,fspeedmax,cdirection,nocolor,iseat,fecd,";
            sql += "nofuel,cvin,fcarweight,fload,idatemake,fpricebuy,imaintainmile,noparent,ilk,imile,iyx,iacc,isd,ikc";
            sql += " from dictcar d ";
            sql += " left join gps_usercardict u on u.nocar=d.nocar";
            // Because this line is outside the try, a missing DictUser row or table throws
            // straight to the caller instead of showing the message box.
            sql += " where u.ino_user=" + ClassCS.csPublic.pdsUser.Tables["DictUser"].Rows[0]["iNo_User"].ToString();


            try
            {
                //车辆信息
                string sqlOrder = sql + " ORDER BY d.CCARCODE";
                ds.Tables.Add(this.GetDtKey("DictCar", sqlOrder));
                // As with drivers, the photo column is left out of the query and added empty;
                // Tables[0] is DictCar because it is the only table added.
                DataColumn dcb = new DataColumn("BCARPHOTO", System.Type.GetType("System.Byte[]"));
                ds.Tables[0].Columns.Add(dcb);

            }
            catch (Exception ee)
            {
                MessageBox.Show("获取字典信息失败getDictCar()..." + ee.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return ds;
        }

        /// <summary>
        /// 获取车辆照片
        /// </summary>
        /// <returns>返回照片相关字段DataTable</returns>
        public DataTable getCarPhoto(long nocar)
        {
            DataTable dt = new DataTable();
            // nocar is a long, so the joined value is always plain digits.
            string sql = "select bcarphoto from dictcar where nocar = "+nocar;
            try
            {

                dt = this.GetDt("DictCarPhoto", sql);
            }
            catch (Exception ee)
            {
                MessageBox.Show("获取GPS车辆.." + ee.Message);
            }
            return dt;
        }

        /// <summary>
        /// 返回本部门车辆信息
        /// </summary>
        /// <returns></returns>
        public DataTable ReturnDictDetCar(int pnocompany,int pnodept)
        {
            // Builds the filters in the same way as getCompanyDept; for example, pnocompany=3 and
            // pnodept=0 give "SELECT * FROM UV_GPS_DICTCAR WHERE 1=1 AND NoCompany=3 ORDER BY
            // CCARCODE". There is no try block, so database errors reach the caller.
            string sqlWhere = "SELECT * FROM UV_GPS_DICTCAR WHERE 1=1";
            if (pnocompany>0)
            {
                sqlWhere = sqlWhere + " AND NoCompany=" + pnocompany;
            }
            if (pnodept>0)
            {
                sqlWhere = sqlWhere + " AND NoDept=" + pnodept;
            }
            sqlWhere = sqlWhere + " ORDER BY CCARCODE";
            return this.GetDtKey("DictCar", sqlWhere);
        }
        #endregion

        public DataTable getdictsp()
        {
            DataTable dt = new DataTable();
            try
            {
                // Only the key and the name are read, enough to fill a selection list.
                dt = this.GetDtKey("dictsp", "select NOSP,CSPNAME from dictsp");
            }
            catch (Exception ee)
            { MessageBox.Show("查询学历信息失败..." + ee.Message);}
            return dt;
        }
        public DataTable getDriverPhoto(int nodriver)
        {
            DataTable dt = new DataTable();
            // Reads one driver's photo column; a driver number that doesn't exist gives a table
            // with no rows.
            string sql = "select bphoto from dictdriver where nodriver = "+nodriver;
            try
            {
                dt = this.GetDt("DictDriverPhoto", sql);
            }
            catch (Exception ee)
            { MessageBox.Show("获取GPS车辆.." + ee.Message); }
            return dt;
        }

        /// <summary>
        /// 获取区域下属车辆信息
        /// </summary>
        /// <returns></returns>
        public DataTable getRELA_GPSCAR_AREA()
        {
            DataTable dt = new DataTable();
            try
            {               
                // Sorting by area key first keeps the cars of each area next to one another,
                // ordered by car code.
                dt = this.GetDtKey("RELA_GPSCAR_AREA", "select * from RELA_GPSCAR_AREA order by areami_prinx,ccarcode");
            }
            catch (Exception ee)
            {
                MessageBox.Show("获取区域下属车辆信息失败getRELA_GPSCAR_AREA..." + ee.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return dt;
        }

        /// <summary>
        /// 敏感点对应车辆信息
        /// </summary>
        /// <returns></returns>
        public DataTable getGps_Car_SensitiveArea()
        {
            DataTable dt = new DataTable();
            try
            {
                // The whole table is returned unfiltered; a failure returns an empty table.
                dt = this.GetDtKey("Gps_Car_SensitiveArea", "select * from gps_car_sensitivearea");
            }
            catch (Exception ee)
            {
                MessageBox.Show("获取敏感点对应车辆信息失败getGps_Car_SensitiveArea..." + ee.Message, "异常提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return dt;
        }

        /// <summary>
        /// 停车范围中所有车辆信息
        /// </summary>
        /// <returns></returns>
        public DataTable getGps_Car_Parking()
        {
            DataTable dt = new DataTable();
            try
            {
                // Same pattern as the sensitive-area read: the whole table, or an empty one after
                // an error.
                dt = this.GetDtKey("Gps_Car_Parking", "select * from gps_car_parking");
            }
            catch (Exception ee)
            {
                MessageBox.Show("获取停车范围对应车辆信息失败getGps_Car_Parking..." + ee.Message, "异常提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return dt;
        }
        #region 更新区域方面的数据
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; for
            // example, O'Neil becomes O''Neil. Null stays null, and joining null into a string
            // adds nothing, so the column is set to ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 更新区域
        /// </summary>
        /// <param name="pname">区域名</param>
        /// <param name="pmemo">区域备注</param>
        /// <param name="pcode">区域编码</param>
        /// <param name="pmi_prinx">区域主键</param>
        public void UpdateAlert(string pname, string pmemo, string pcode, int pmi_prinx,DateTime beginTime,DateTime endTime,int selectedIndex)
        {
            // Keeps only the hour and minute, so 08:05 becomes '0805',; the trailing comma joins
            // it to the next SET item in the statement.
            string sqlBeginTime="'"+beginTime.ToString("HHmm")+"',";
            string sqlEndTime = "'" + endTime.ToString("HHmm") + "',";
            int sqlType = 0;
            // Maps the list index to the stored type: 0 becomes -1, 1 becomes 0 and 2 becomes 1.
            // Any other index leaves 0, the same as index 1.
            switch (selectedIndex)
            {
                case 0:
                    sqlType = -1;
                    break;
                case 1:
                    sqlType = 0;
                    break;
                case 2:
                    sqlType = 1;
                    break;
            }
            // The map style and iflag=1 are written on every update whatever they held before;
            // RunSql errors are not caught.
            string sql = "UPdate 区域报警 SET Name='" + SqlText(pname) + "',memo='" + SqlText(pmemo) + "',CODE='" + SqlText(pcode) + "',MI_STYLE='Pen (3, 24, 12432) Brush (1, 0, 16777215)',iflag=1,CTIMEBEGIN=" + sqlBeginTime + "CTIMEEND=" + sqlEndTime + "ITYPE=" + sqlType.ToString() + " where MI_PRINX=" + pmi_prinx;
            this.RunSql(sql);
        }

        /// <summary>
        /// Same as the overload above, but it also replaces the area's shape with the GEOLOC of the
        /// 面县界 row whose GID equals gid.
        /// </summary>
        public void UpdateAlert(string pname, string pmemo, string pcode, int pmi_prinx, DateTime beginTime, DateTime endTime, int selectedIndex,int gid)
        {
            string sqlBeginTime = "'" + beginTime.ToString("HHmm") + "',";
            string sqlEndTime = "'" + endTime.ToString("HHmm") + "',";
            int sqlType = 0;
            switch (selectedIndex)
            {
                case 0:
                    sqlType = -1;
                    break;
                case 1:
                    sqlType = 0;
                    break;
                case 2:
                    sqlType = 1;
                    break;
            }
            // If no 面县界 row has that GID, the subquery yields NULL and GEOLOC is set to NULL.
            string sql = "UPdate 区域报警 SET Name='" + SqlText(pname) + "',memo='" + SqlText(pmemo) + "',CODE='" + SqlText(pcode) + "',MI_STYLE='Pen (3, 24, 12432) Brush (1, 0, 16777215)',iflag=1,CTIMEBEGIN=" + sqlBeginTime + "CTIMEEND=" + sqlEndTime + "ITYPE=" + sqlType.ToString()+",GEOLOC=(select GEOLOC from 面县界 where GID="+gid+")" + " where MI_PRINX=" + pmi_prinx;
            this.RunSql(sql);
        }

        /// <summary>
        /// 更新敏感点
        /// </summary>
        /// <param name="pname"></param>
        /// <param name="pmemo"></param>
        /// <param name="pcode"></param>
        /// <param name="pmi_prinx"></param>
        /// <param name="padd"></param>
        /// <param name="ptel"></param>
        public void UpdateSensitive(string pname, string pmemo, string pcode, int pmi_prinx, string padd,string ptel)
        {
            // The symbol style text contains double quotes, which are escaped for C#; the update
            // matches rows on mi_prinx only.
            string sql = "update 敏感信息点 set cname='"+SqlText(pname)+"',cmemo='"+SqlText(pmemo)+"',cadd='"+SqlText(padd)+"',ctel='"+SqlText(ptel)+"',ccode='"+SqlText(pcode)+"',MI_STYLE='Symbol (\"GOLF1-32.BMP\",0,24,0)' where mi_prinx = "+pmi_prinx;
            this.RunSql(sql);
        }

        /// <summary>
        /// 更新停车范围
        /// </summary>
        /// <param name="pname"></param>
        /// <param name="pmemo"></param>
        /// <param name="pcode"></param>
        /// <param name="pmi_prinx"></param>
        public void UpdateCarParking(string pname, string pcode, string pmemo, string noparent, int pmi_prinx)
        {
            // The parameter order is name, code, memo, which differs from UpdateSensitive (name,
            // memo, code), so callers must pass the arguments in this method's order; noparent is
            // written as quoted text.
            string sql = "update 停车范围 set cparkname='"+SqlText(pname)+"',cparkmemo='"+SqlText(pmemo)+"',cparkcode='"+SqlText(pcode)+"',noparent='"+SqlText(noparent)+"',mi_style='Pen (5, 2, 9502608) Brush (1, 0, 16777215)' where mi_prinx="+pmi_prinx;
            this.RunSql(sql);
        }

        /// <summary>
        /// 更新线路
        /// </summary>
        /// <param name="pname">线路名</param>
        /// <param name="pmemo">线路备注</param>
        /// <param name="pcarcode">车辆编码</param>
        /// <param name="pmi_prinx">线路主键</param>
        public void UpdateCarRoute(string pname,string pcarcode,string pmemo, int pmi_prinx)
        {
            // The order here is name, car code, memo; the style and iflag=1 are reset on every
            // save.
            string sql = "UPdate 车辆线路 SET Name='" + SqlText(pname) + "',cCarCode='" + SqlText(pcarcode) + "',memo='" + SqlText(pmemo) + "',MI_STYLE='Pen (2, 65, 27552)',iflag=1 where MI_PRINX=" + pmi_prinx;
            this.RunSql(sql);
        }

        /// <summary>
        /// 获取线路主键
        /// </summary>
        /// <returns></returns>
        public int getCarRoutePrinx()
        {
            // 1 is both the default and the value kept after any failure.
            int id = 1;
            try
            {
                DataTable dt = this.GetDtKey("temp", "select max(mi_prinx) mi_prinx from 车辆线路");
                // An empty table makes MAX return one row with a null value; id then stays 1,
                // the same value a table whose highest key really is 1 gives back.
                if (dt.Rows.Count > 0 && !(dt.Rows[0]["mi_prinx"] is DBNull))
                {
                    // The value goes through ToString and int.Parse, so a maximum outside the int
                    // range throws, lands in the catch below, and leaves id at 1. The method
                    // returns the current maximum key, not the next free one.
                    id = int.Parse(dt.Rows[0]["mi_prinx"].ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("线路获取车辆线路最大Prinx失败..."+ex.Message);
            }
            return id;
        }

        #endregion
    }
}
