using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	/// <summary>
	/// Plays the texs array as a texture flipbook on this object's renderer, starting after delay
	/// seconds and advancing one frame every interval seconds.
	/// </summary>
	public class IFL : MonoBehaviour
	{
		public Texture2D[] texs;
		public float delay;
		public float interval;
		public bool loop;
		public bool random;
		public bool randomRotate;

		private int index;

		public void Start ()
		{
            // 스크립트가 붙은 레이어에 Renderer가 비어있건 말건
            Evaluation.ASSERT(renderer);
            // 바인딩된 Texture2D 배열의 사이즈가 0이면 말이 안되므로, ASSERT
            Evaluation.ASSERT(texs.Length);
            // 만일 배열 내부 텍스쳐 값이 빔?
            foreach(var tex in texs)
                Evaluation.ASSERT(tex);
            // material이 여전히 남아있으니까 없애야 한다.
            gameObject.AddComponent<DestroyMaterial>();
		}

        private void OnEnable()
        {
            index = 0;
            // updateMethod 명
            string updateMethod;
            // 랜덤 재생이냐?
            if (random)
                updateMethod = "RandomLoopUpdator";
            else if (loop)
                updateMethod = "SequentialLoopUpdator";
            else
                updateMethod = "SequentialUpdator";
            // random wins over loop. The renderer stays hidden until the first tick, so nothing
            // shows during delay.
            InvokeRepeating(updateMethod, delay, interval);
            renderer.enabled = false;
        }
        public void OnDisable()
		{
            // CancelInvoke: 실행중인 Invoke 모두 취소
            CancelInvoke();
		}

        /// <summary>
        /// 분할 애니메이션을 구현
        /// </summary>
        public void SequentialUpdator()
        {
            renderer.enabled = true;
            // index is reset to 0 in every OnEnable, so re-enabling restarts the sequence from the
            // first frame.
            renderer.material.mainTexture = texs[index++];
            // A one-shot play stops on the last frame and leaves it showing.
            if(index == texs.Length)
                CancelInvoke();
        }

        public void SequentialLoopUpdator()
        {
            renderer.enabled = true;
            renderer.material.mainTexture = texs[index++];
            if (index == texs.Length)	
			{
				index = 0;
				// The random z spin is picked once per full cycle, not per frame.
				if (randomRotate)
				{
					float deg = Random.Range(0, 360.0f);
					Vector3 rot = transform.eulerAngles;
					rot.z = deg;
					transform.eulerAngles = rot;
				}
			}
        }
		public void RandomLoopUpdator()
		{
            renderer.enabled = true;
            // Any frame may repeat, including the one already shown.
            renderer.material.mainTexture = texs[Random.Range(0, texs.Length)];
		}
	}
}
