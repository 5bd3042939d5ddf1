/*
 * Holds one session's organisation context (ids, configuration, printer settings, running info,
 * permissions) and lazily loads department and organisation lists from the database through the
 * shared hc connection. Each list property queries on first read, caches the rows in its private
 * backing field, and returns that cache afterwards. A failed query is logged through xerr and
 * leaves the cache null, so the next read retries. __sys_organ and __sys_depart build their SQL
 * from organ, organ_code and receid, so hc and those fields must be set before the first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Jalmevik.Data;
using Jalmevik;
using g;

namespace Jalmevik.Forest.Tiger
{
    public class sys_profile
    {
        /// <summary>
        /// 远程连接
        /// </summary>
        public IForestConnection hc = null;
        /// <summary>
        /// 机构ID
        /// </summary>
        public string corpid = string.Empty;
        /// <summary>
        /// 机构
        /// </summary>
        public string organ = string.Empty;
        /// <summary>
        /// 总部机构
        /// </summary>
        public string centerid = string.Empty;
        /// <summary>
        ///机构别名
        /// </summary>
        public string organ_code = string.Empty;
        /// <summary>
        /// 性质
        /// </summary>
        public string nature = string.Empty;
        /// <summary>
        /// 名称
        /// </summary>
        public string name = string.Empty;
        /// <summary>
        /// 接收者
        /// </summary>
        public string receid = string.Empty;
        /// <summary>
        /// 配置
        /// </summary>
        public xdic sys_config { get; set; } = new xdic();

        /// <summary>
        /// 配置
        /// </summary>
        public List<xdic> system_config = new List<xdic>();
        /// <summary>
        /// 打印
        /// </summary>
        public xdic PrinterSettings = new xdic();

        /// <summary>
        /// Backing cache for sys_depart; null until the first successful load.
        /// </summary>
        private List<xdic> p_sys_depart = null;

        /// <summary>
        /// 部门
        /// </summary>
        public List<xdic> sys_depart
        {
            get
            {
                // A null cache means either not loaded yet or the last load failed; assigning null
                // through the setter forces a reload on the next read.
                if (p_sys_depart == null)
                {
                    try
                    {
                        string sqltxt = string.Format(@"select * from sys_depart where state='正常'  ", organ, receid);
                        // The connection is opened on demand, so callers need not open hc first,
                        // but hc itself must be assigned.
                        if (!hc.IsConnected) hc.Open();
                            List<xdic> sys_depart = hc.GetSQLJSon(sqltxt) as List<xdic> ;
                        // If any department has nature M1, M2, M4 or S2, only those rows are kept;
                        // for example natures M1 and X3 give just the M1 row, while X3 and X5 keep
                        // both rows.
                        if(sys_depart.Exists(row => "M1,M2,M4,S2".Split(',').Contains(row.GetString("nature"))))
                            p_sys_depart = sys_depart.FindAll(row => "M1,M2,M4,S2".Split(',').Contains(row.GetString("nature")));
                        else
                            p_sys_depart = sys_depart;
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and swallowed, and the cache stays null.
                        xerr.save_exception(ex);
                    }
                }
                // After a failed load a fresh empty list is returned on each read and is not
                // cached, so changes made to it are not kept.
                return p_sys_depart ?? new List<xdic>();
            }
            set
            {
                p_sys_depart = value;
            }
        }

        private List<xdic> p_sys_organ = null;
        /// <summary>
        /// 机构表
        /// </summary>
        public List<xdic> sys_organ
        {
            get
            {
                if (p_sys_organ == null)
                {
                    try
                    {
                        // Loads every active organ, with no filter on organ or receid and no
                        // nature rule.
                        string sqltxt = string.Format(@"select * from sys_organ where state='正常'  ", organ, receid);
                        if (!hc.IsConnected) hc.Open();
                        List<xdic> sys_organ = hc.GetSQLJSon(sqltxt) as List<xdic> ;
                        p_sys_organ = sys_organ;
                    }
                    catch (Exception ex)
                    {
                        xerr.save_exception(ex);
                    }
                }
                return p_sys_organ ?? new List<xdic>();
            }
            set
            {
                p_sys_organ = value;
            }
        }

        private List<xdic> ____sys_organ = null;
        /// <summary>
        /// 整合后的机构表
        /// </summary>
        public List<xdic> __sys_organ
        {
            get
            {
                if (____sys_organ == null)
                {
                    try
                    {
                        // Selects active organs whose code, branch_id or centerid equals
                        // organ_code, excluding nature 4. An organ is kept if it has no
                        // departments, or if it has a department for which operator receid has
                        // either no 部门 permission row or one with state 正常. The name column is
                        // rewritten as [code]name, so code 01 with name HQ gives [01]HQ, and rows
                        // are ordered by code.
                        string sqltxt = string.Format(@"select sys_organ.*,concat('[',code,']', name) as name from sys_organ where state='正常' and (code='{0}' or branch_id='{0}' or centerid='{0}') and nature<>4
								and (code in (select sys_depart.organ from sys_depart left join operator_pur on operator_pur.operator='{1}' and operator_pur.organ='{0}' and operator_pur.type='部门' and operator_pur.subapp_id=sys_depart.code where ifnull(operator_pur.state,'正常')='正常'  ) or code not in (select organ from sys_depart) )
									order by sys_organ.code asc", sql_escape(organ_code), sql_escape(receid));
                        if (!hc.IsConnected) hc.Open();
                        List<xdic> p_sys_organ = hc.GetSQLJSon(sqltxt) as List<xdic>;
                        ____sys_organ = p_sys_organ;
                    }
                    catch (Exception ex)
                    {
                        xerr.save_exception(ex);
                    }
                }
                return ____sys_organ ?? new List<xdic>();
            }
            set
            {
                ____sys_organ = value;
            }
        }

        private List<xdic> ____sys_depart = null;

        /// <summary>
        /// 部门
        /// </summary>
        public List<xdic> __sys_depart
        {
            get
            {
                if (____sys_depart == null)
                {
                    try
                    {
                        // Filters on organ rather than organ_code, then applies the same nature
                        // rule as sys_depart.
                        string sqltxt = string.Format(@"select * from sys_depart where organ='{0}' and state='正常'  ", sql_escape(organ), receid);
                        if (!hc.IsConnected) hc.Open();
                        List<xdic> sys_depart = hc.GetSQLJSon(sqltxt) as List<xdic> ;
                        if (sys_depart.Exists(row => "M1,M2,M4,S2".Split(',').Contains(row.GetString("nature"))))
                            ____sys_depart = sys_depart.FindAll(row => "M1,M2,M4,S2".Split(',').Contains(row.GetString("nature")));
                        else
                            ____sys_depart = sys_depart;
                    }
                    catch (Exception ex)
                    {
                        xerr.save_exception(ex);
                    }
                }
                return ____sys_depart ?? new List<xdic>();
            }
            set
            {
                ____sys_depart = value;
            }
        }

        /// <summary>
        /// 运行信息
        /// </summary>
        public xdic RunningInfo { get; set; } = new xdic();
        /// <summary>
        /// 权限
        /// </summary>
        public List<xdic> operator_pur = null;

        /// <summary>
        /// Doubles backslashes and single quotes so a value can sit inside a quoted SQL literal;
        /// null becomes empty, and O'Neil becomes O''Neil.
        /// </summary>
        private static string sql_escape(string value)
        {
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
