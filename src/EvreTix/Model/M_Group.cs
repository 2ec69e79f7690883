/*
 * Holds one ZL_Group row; GroupName starts empty, so a missing group reads as a blank name.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 会员组
    /// </summary>
    public class M_Group
    {
        public string GroupName { get; set; } = "";
        public double UpGradeMoney { get; set; }
        public double RebateRate { get; set; }
    }
}
