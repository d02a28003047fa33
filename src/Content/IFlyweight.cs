/*
 * Abstract base for content definitions that expose a string id and a numeric id, with disposal
 * left to subclasses.
 */
namespace RALNEZO.Content
{
    public abstract class IFlyweight : IContent
    {
        public string ID
        {
            get { return this.id; }
        }
        public int IDNum
        {
            get { return this.idNum; }
        }

        protected string id;
        /// <summary>
        /// Stays -1 until a subclass assigns it.
        /// </summary>
        protected int idNum = -1;

        protected IFlyweight()
        {

        }

        public abstract void Dispose();
    }
}
