/*
 * Account instance with no fields of its own beyond IInstance change tracking.
 */
using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance
{
    public class Account : IInstance
    {   
        public Account()
        {

        }
    }
}
