/*
 * Carries one money history row for B_History.GetInsert. HisTime has no default, so it must be
 * set, or DateTime.MinValue is stored.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 资金记录
    /// </summary>
    public class M_UserExpDomP
    {
        public int UserID { get; set; }
        public int Operator { get; set; }
        public double Score { get; set; }
        public string Detail { get; set; }
        public string OperatorIP { get; set; }
        public DateTime HisTime { get; set; }
    }
}
