/*
 * Root base class for content types; it holds no state.
 */
using UnityEngine;

namespace RALNEZO
{
	public class IContent {
	    /*
	     * 기본 설정
	     */
	    public IContent()
	    {
	    }
	}
}
