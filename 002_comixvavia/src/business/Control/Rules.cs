/*
 * Tracks per-administrator error counters and times in xy_rules records keyed by the current
 * Admin.ID and an operation key. GetErrorCount and GetErrorTime only read, falling back to
 * defaults when no record exists. ErrorCount and ErrorTime create the record on first use;
 * otherwise they increment the counts or stamp the current time and save through database.Rules.
 */
using System;
using com.ixvavia.model;
using com.ixvavia.database;
using com.ixvavia.business.View.Account.Administrator;

namespace com.ixvavia.business.Control
{
    /// <summary>
    /// 管理员的行为限制
    /// </summary>
    public class Rules
    {
        database.Rules _rules = new database.Rules();
        /// <summary>
        /// 查询管理员错误最大登记
        /// </summary>
        /// <returns></returns>
        public int GetErrorCount(string key)
        {
            // The administrator comes from the static Admin.ID, so every method acts for whoever
            // is current when it is called.
            int uid = Admin.ID;
            xy_rules _rule = _rules.GetRules(uid, key);
            if (_rule != null)
                return _rule.OperCount;
            // No record yields 1, the same value ErrorCount returns when it creates the record, so
            // "no error yet" and "first error" read alike.
            return 1;
        }
        public DateTime GetErrorTime(string key)
        {
            int uid = Admin.ID;
            xy_rules _rule = _rules.GetRules(uid, key);
            if (_rule != null)
                return _rule.OperTime;
            // No record yields a fixed constant date rather than the current time.
            return new DateTime(2011, 01, 01);
        }

        /// <summary>
        /// 管理员错误行为计数
        /// </summary>
        /// <param name="key"></param>
        public int ErrorCount(string key)
        {
            int uid = Admin.ID;
            xy_rules _rule = _rules.GetRules(uid, key);
            if (_rule == null)
            {
                _rule = new xy_rules
                {
                    UserId = uid,
                    OperationKey = key,
                    OperCount = 1,
                    OperLastTime = XY.NowTime,
                    OperMaxCount = 1,
                    OperTime = XY.NowTime
                };
                _rules.Add(_rule);
                return 1;
            }
            // OperCount and OperMaxCount each rise by one and the new OperCount is returned, e.g.
            // a stored count of 3 becomes 4.
            _rule.OperCount += 1;
            _rule.OperMaxCount += 1;
            _rules.Update(_rule);

            return _rule.OperCount;
        }
        /// <summary>
        /// 管理员错误时间计数
        /// </summary>
        /// <param name="key"></param>
        public DateTime ErrorTime(string key)
        {

            int uid = Admin.ID;
            xy_rules _rule = _rules.GetRules(uid, key);
            if (_rule == null)
            {
                _rule = new xy_rules
                {
                    UserId = uid,
                    OperationKey = key,
                    OperCount = 1,
                    OperLastTime = XY.NowTime,
                    OperMaxCount = 1,
                    OperTime = XY.NowTime
                };
                _rules.Add(_rule);
                return XY.NowTime;
            }
            // Both time fields are set to the current time, and the counts are left unchanged.
            _rule.OperTime = XY.NowTime;
            _rule.OperLastTime = XY.NowTime;
            _rules.Update(_rule);
            return _rule.OperTime;
        }

    }
}
