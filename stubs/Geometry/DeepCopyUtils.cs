// Stand-in for the maker's geometry library (Dorlevel.Geometry): deep copy of serializable objects.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dorlevel.Geometry
{
    /// <summary>
    /// [Serializable] なオブジェクトの深いコピー
    /// </summary>
    public static class DeepCopyUtils
    {
        public static object DeepCopy(object source)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }
    }
}
