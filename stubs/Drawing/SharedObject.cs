// Stand-in for the maker's drawing library (Dorlevel.Drawing): a value shared between holders.
namespace Dorlevel.Drawing
{
    /// <summary>
    /// 複数の持ち主で共有する値
    /// </summary>
    public class SharedObject<T>
    {
        private class Holder
        {
            public T Value;
        }

        private readonly Holder _holder;

        public SharedObject(T value)
        {
            _holder = new Holder { Value = value };
        }

        /// <summary>
        /// other と同じ入れ物を共有する
        /// </summary>
        public SharedObject(SharedObject<T> other)
        {
            _holder = other._holder;
        }

        public T Value
        {
            get { return _holder.Value; }
            set { _holder.Value = value; }
        }
    }
}
