/*
 * Loads the site settings by deserializing Config/Site.config with XmlSerializer on every call.
 * Nothing is cached, so an edited file takes effect on the next read, which ExchangeTests relies
 * on. UserConfig exposes the member section with the point name, unit and exchange rates.
 */
using System.IO;
using System.Web.Hosting;
using System.Xml.Serialization;

namespace EvreTix.Components
{
    /// <summary>
    /// 网站配置，读自网站的Config/Site.config
    /// </summary>
    public static class SiteConfig
    {
        public static SiteConfigInfo ConfigInfo()
        {
            using (FileStream fs = File.OpenRead(HostingEnvironment.MapPath("~/Config/Site.config")))
            {
                // Element names must match the class and property names, e.g.
                // <MoneyExchangePointByMoney> inside <UserConfig>.
                return (SiteConfigInfo)new XmlSerializer(typeof(SiteConfigInfo)).Deserialize(fs);
            }
        }

        public static UserConfig UserConfig
        {
            // Each access rereads and parses the whole file.
            get { return ConfigInfo().UserConfig; }
        }
    }

    public class SiteConfigInfo
    {
        public UserConfig UserConfig { get; set; }
    }

    /// <summary>
    /// 会员配置：点券名称、单位和各兑换比率
    /// </summary>
    public class UserConfig
    {
        public string PointName { get; set; }
        public string PointUnit { get; set; }
        /// <summary>
        /// With the site's settings, the pages show 1元/10点 and 10分/1点: a balance of 5 buys 50
        /// points and 20 experience buys 2 points. Setting MoneyExchangePointByMoney to 0 disables
        /// the balance exchange.
        /// </summary>
        public double MoneyExchangePointByMoney { get; set; }
        public double MoneyExchangePointByPoint { get; set; }
        public double UserExpExchangePointByExp { get; set; }
        public double UserExpExchangePointByPoint { get; set; }
        public double ChangeSilverCoinByExp { get; set; }
        public double PointSilverCoin { get; set; }
        public double IntegralPercentage { get; set; }
    }
}
