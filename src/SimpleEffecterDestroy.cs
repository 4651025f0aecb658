/*
 * Destroys the effect object after a delay fixed once in Start. The delay is ForceDestoryTime, or,
 * when useParticleDuration is set, the longest estimated run of any child particle system if that
 * is longer.
 */
using UnityEngine;

public class SimpleEffecterDestroy : MonoBehaviour
{
	[Header("パーティクルの消える時間を利用する（自動計算）")]
	[Header("【固定時間か、パーティクルの消える時間のどちらか長い方を利用する】")]
	public bool useParticleDuration = false;
	[Header("固定の時間を経った後強制削除する")]
	public float ForceDestoryTime = 4.0f;

	void Start()
	{
		float timeout = 0;
		if (useParticleDuration)
		{
			//パーティクルの終わる時間を探す
			ParticleSystem[] particles = transform.GetComponentsInChildren<ParticleSystem>();

			foreach (ParticleSystem p in particles)
			{
        
				float tempduration = p.main.duration;
				//子のパーティクルを見てみる
				if (p.subEmitters.enabled)
				{
					for (int i = 0; i < p.subEmitters.subEmittersCount; i++)
					{
						ParticleSystem subEmitter = p.subEmitters.GetSubEmitterSystem(i);
						if (subEmitter != null)
						{
							var type = p.subEmitters.GetSubEmitterType(i);
							//ParticleSystemSubEmitterType.Birth は、原点と一緒に再生される為、長い方を利用する。それ以外は加算する
							switch (type)
							{
								case ParticleSystemSubEmitterType.Birth:
									tempduration = Mathf.Max(tempduration, subEmitter.main.duration);
									continue;
							}
							tempduration += subEmitter.main.duration;
						}
					}
				}
				// Example: a main duration of 2 with a Birth sub-emitter of 3 gives 3, and a
				// further non-Birth sub-emitter of 1 adds to that, giving 4. With ForceDestoryTime
				// 4, the object is destroyed after 4 seconds.
				if (timeout < tempduration)
				{
					timeout = tempduration;
				}
			
			}
			
		}

		timeout = Mathf.Max(ForceDestoryTime, timeout);
		Destroy(gameObject, timeout);
	}
}
