/*
 * Carries one experience history row. HisTime defaults to the construction time, which AddExpHis
 * stores and GetExpHis keeps on a miss.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 积分记录
    /// </summary>
    public class M_UserExpHis
    {
        public int UserID { get; set; }
        public int Operator { get; set; }
        public int score { get; set; }
        public string OperatorIP { get; set; }
        public string detail { get; set; }
        public DateTime HisTime { get; set; } = DateTime.Now;
    }
}
