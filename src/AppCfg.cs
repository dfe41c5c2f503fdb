using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Sense.Algorithm.Silicon
{
    /// <summary>
    /// 程序配置：首次使用时从程序目录下的 AppCfg.xml 读取
    /// </summary>
    public class AppCfg
    {
        private static AppCfg cfg;

        /// <summary>
        /// The first read loads AppCfg.xml from the program folder, and later reads return that
        /// same object. If the file is missing or does not deserialize, the exception reaches the
        /// caller, cfg stays null and the next read tries again.
        /// </summary>
        public static AppCfg Cfg
        {
            get
            {
                if (cfg == null)
                {
                    using (var stream = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppCfg.xml")))
                    {
                        cfg = (AppCfg)new XmlSerializer(typeof(AppCfg)).Deserialize(stream);
                    }
                }
                return cfg;
            }
        }

        /// <summary>
        /// 当前产品号
        /// </summary>
        public int setProductID { get; set; }

        public List<ProductInfo> Products { get; set; } = new List<ProductInfo>();

        /// <summary>
        /// 按产品号查找，没有时返回 null
        /// </summary>
        public ProductInfo GetProduct(int id)
        {
            // When ids repeat, the first product with the id wins.
            return Products.Find(p => p.id == id);
        }
    }

    public class ProductInfo
    {
        public int id { get; set; }

        public List<PosInfo> Positions { get; set; } = new List<PosInfo>();

        /// <summary>
        /// 工位号从 1 开始，没有时返回 null
        /// </summary>
        public PosInfo GetPos(int pos)
        {
            // Position 1 is Positions[0]; 0, negatives and numbers past Count give null.
            return pos >= 1 && pos <= Positions.Count ? Positions[pos - 1] : null;
        }
    }

    /// <summary>
    /// 工位参数
    /// </summary>
    public class PosInfo
    {
        public int ChannelCount { get; set; }

        public int WaferWidth { get; set; }

        public int WaferHeight { get; set; }

        /// <summary>
        /// 每个通道一项
        /// </summary>
        public List<MulRegion> MulRegions { get; set; } = new List<MulRegion>();
    }

    /// <summary>
    /// 通道的区域参数
    /// </summary>
    public class MulRegion
    {
        public string Name { get; set; }
    }
}
