// Stand-in for the maker's drawing library (Dorlevel.Drawing): a layer of entities drawn through
// a model-to-screen mapping (metres to pixels, y up).
using System.Collections.Generic;
using System.Drawing;
using Dorlevel.Drawing.Entities;
using Dorlevel.Geometry;

namespace Dorlevel.Drawing
{
    /// <summary>
    /// 図形を載せるレイヤー
    /// </summary>
    public interface IEnLayer
    {
        void Add(EnEntity entity);
    }

    /// <summary>
    /// 図形を順に保持して描くレイヤー
    /// </summary>
    public class EnLayer : IEnLayer
    {
        public List<EnEntity> Entities { get; } = new List<EnEntity>();

        /// <summary>1 m あたりのピクセル数</summary>
        public double ScreenScale { get; set; } = 100;

        /// <summary>モデル原点の画面上の位置</summary>
        public PointF Origin { get; set; }

        public void Add(EnEntity entity)
        {
            Entities.Add(entity);
        }

        public PointF ToScreen(Vector v)
        {
            return new PointF((float)(Origin.X + v.X * ScreenScale), (float)(Origin.Y - v.Y * ScreenScale));
        }

        public void Draw(Graphics g)
        {
            foreach (EnEntity entity in Entities)
            {
                entity.Draw(g, this);
            }
        }
    }
}
