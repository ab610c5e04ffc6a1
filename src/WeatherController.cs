/*
 * As the agent drops below its start height, this moves Clouds up by the drop times
 * CloudShiftFactor and darkens the camera background in proportion. Once the clouds pass local y
 * 10, it turns on Lightning, and nothing updates while Lightning is active.
 */
using UnityEngine;

public class WeatherController : MonoBehaviour 
{
	public Transform AgentTrans;
	public Transform Clouds;
	public float CloudShiftFactor;
	public GameObject Lightning;

	private Camera mWeatherCam;
	private Vector3 mAgentStartPos;
	private Vector3 mWeatherStartPos;
	private Color mStartSkyColor;

	void Awake()
    {
		mWeatherCam = GetComponent<Camera>();
	}

	void Start () 
	{
		mAgentStartPos = AgentTrans.position;
		mWeatherStartPos = Clouds.localPosition;

		mStartSkyColor = mWeatherCam.backgroundColor ;
	}
	

	void Update () 
	{
		if( ! Lightning.activeSelf )
		{
			//clouds
			float deltaY = (mAgentStartPos.y - AgentTrans.position.y) * CloudShiftFactor;
			// Color scaling includes alpha. With deltaY 14, the color is 1 - 14/28 = half of the
			// start color.
			Clouds.localPosition = mWeatherStartPos + new Vector3( 0, deltaY, 0);
			//skycolor - background color
			mWeatherCam.backgroundColor = mStartSkyColor -  mStartSkyColor * deltaY / 28f;

			if ( Clouds.localPosition.y > 10f) 
			{
				if( ! Lightning.activeSelf )
					Lightning.SetActive( true );
			}
		}		
	}
}
