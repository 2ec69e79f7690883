/*
 * Carries one point history row for B_History.AddPointHis; its strings stay null unless set.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 点券记录
    /// </summary>
    public class M_PointTrans
    {
        public int UserID { get; set; }
        public int Operator { get; set; }
        public double UserPoint { get; set; }
        public string OperatorIP { get; set; }
        public string Detail { get; set; }
    }
}
