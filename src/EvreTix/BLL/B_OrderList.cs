/*
 * Lists a member's orders by user name and status. The subclass reuses the same query on another
 * table by replacing TableName.
 */
using System.Data;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 订单
    /// </summary>
    public class B_OrderList
    {
        /// <summary>
        /// Concatenated into the query rather than bound as a parameter; B_UserOrderList replaces
        /// it in its constructor.
        /// </summary>
        protected string TableName = "ZL_OrderList";

        /// <summary>
        /// 该会员（订购人用户名）在该状态的订单，含Ordersamount
        /// </summary>
        public DataTable GetUserlist(string userName, int status)
        {
            return Sql.Query("select * from " + TableName + " where UserName=@p0 and OrderStatus=@p1", userName, status);
        }
    }

    /// <summary>
    /// 会员订单
    /// </summary>
    public class B_UserOrderList : B_OrderList
    {
        public B_UserOrderList()
        {
            // Runs after the base field initializer, so GetUserlist then reads ZL_UserOrderList.
            TableName = "ZL_UserOrderList";
        }
    }
}
