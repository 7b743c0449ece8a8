/*
 * Draws a line chart of recent apples or scores, chosen by Parameter.appleOrScoreHis, and moves a
 * tap marker along it. Awake loads ScoreData and scales each value against the series maximum
 * through scoreToHeight. It then places a label and a rotated, stretched segment for each adjacent
 * pair, 60 units apart from x = -200. Update walks the marker through the points using nowPoint.
 * close may open a review popup, then shows the icon ad and removes the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HistoryScore : MonoBehaviour
{
	Queue<float> scorequeue;
	Queue<float>  bbb;
	float[] fltArray;
	float nextHeight;								//次の点へ移動するときの線の縦の幅を格納
	float highestScore;								//最高スコア
	public GameObject line;
	public GameObject label;
	public GameObject tap;
	private Vector2 windowSize;						//窓の大きさ載せる
	private UIWidget uiWidget;
	public GameObject pointLine;
	
	private bool goNext = false;					//次へ移動trigger
	private Vector3 nowPlace;						//今いるところ格納
	private Vector3 nextPlace;						//次のところ格納
	private UILabel tapName;						//タップ名格納
	private int nowPoint = 0;

	private float startX = -200.0f;					//初期点のX軸
	private float pointSpacingX = 60.0f;					//次の中心の点までのX軸幅(20%)
	private float speed = 100f;

	int appleOrScore=1;						//リンゴかスコアか？
	
	// Use this for initialization
	void Awake()
	{	
		//計測
		ResourceSingletonBehavior<S3Manager>.Instance.kpiOperation(gameObject, new string[]{"HistoryScore", "Awake"}, -1, null);
		appleOrScore = ResourceSingletonBehavior<Parameter>.Instance.appleOrScoreHis;
		ResourceSingletonBehavior<ScoreData>.Instance.Load ();
		tapName = GameObject.Find("name").GetComponent<UILabel>();
		tapName.text = "さいきんのたぷたぷ";
		uiWidget = gameObject.GetComponent<UIWidget>();
		windowSize = uiWidget.localSize;

		if (appleOrScore == 0) {
			fltArray = ResourceSingletonBehavior<ScoreData>.Instance.appleQueueArray;
			GameObject.Find("verticalLabel").GetComponent<UILabel>().text = "リンゴ";
		}else if (appleOrScore == 1) {
			fltArray = ResourceSingletonBehavior<ScoreData>.Instance.scoreQueueArray;
			GameObject.Find("verticalLabel").GetComponent<UILabel>().text = "スコア";
		}

		Vector3 xVec = new Vector3(15,0,0);			//XがfontSizeが30だった時に45くらいになるようにする

		if(fltArray.Length>1){
		highestScore = getHighestScore(fltArray);
//ターゲットのはじまり地点
		tap.transform.localPosition = new Vector3(startX, scoreToHeight(fltArray[nowPoint++]), 0);
		nowPlace = tap.transform.localPosition;										//今のとこ開始地点なので、開始地点へ
		// After these two post-increments nowPoint is 2, the index of the next value Update will
		// read.
		nextPlace =new Vector3(startX+pointSpacingX, scoreToHeight(fltArray[nowPoint++]), 0);	//一個してみて移動
		// This is the rise over one 60-unit step. Update scales the marker's vertical speed by
		// nextHeight/pointSpacingX so the marker follows the segment's slope.
		nextHeight = nextPlace.y - nowPlace.y;
			Debug.Log("nextHeight: "+nextHeight);
		for(int i=0;i<fltArray.Length-1;i++){
			Vector3 vec1 = new Vector3(startX+pointSpacingX*i, scoreToHeight(fltArray[i]), 0);															//第i，i+1軸
			Vector3 vec2 = new Vector3(startX+pointSpacingX*(i+1), scoreToHeight(fltArray[i+1]));

			GameObject valueLabelObj = NGUITools.AddChild(gameObject, label);
			UILabel valueLabel = valueLabelObj.GetComponent<UILabel>();
			valueLabel.text = fltArray[i].ToString();
			valueLabelObj.transform.localPosition = vec1 + xVec;
			line = NGUITools.AddChild(gameObject, line);
			uiWidget = line.GetComponent<UIWidget>();
			
			// On the last pair the final value also gets a label, placed at vec2 without the xVec
			// offset, so n values give n labels.
			if(i==fltArray.Length-2)
			{
				//最後にラベル置いとく
				valueLabelObj = NGUITools.AddChild(gameObject, label);
				valueLabel = valueLabelObj.GetComponent<UILabel>();
				valueLabel.text = fltArray[i+1].ToString();				
				valueLabelObj.transform.localPosition = vec2 ;				
			}
			
			Vector3 dis = vec2 - vec1;																					//第i,i+1軸の差

			var pos = vec1 + dis / 2;
			
			if(dis.y<0){
				valueLabel.pivot = UIWidget.Pivot.BottomLeft;
			} 
			

			// Example: points (-200, 10) and (-140, 90) give dis (60, 80), a length of 100 and an
			// angle of about 53 degrees. The widget width becomes that length, truncated to an
			// int.
			float segmentLength = Mathf.Abs(Mathf.Sqrt((dis.x*dis.x) + (dis.y*dis.y)));							//y=-x+bとy=rttubunとの2交点の差分
			Vector3 segmentAngles = new Vector3(0, 0, 0);
			// dx is always pointSpacingX (60), so it is never zero. dy 60 gives 45 degrees.
			float angle = Mathf.Atan(dis.y / dis.x)/ 3.1415927f * 180.0f;
			segmentAngles.z = angle;
			line.transform.localPosition = pos;
			line.transform.eulerAngles = segmentAngles;																			//差分だけスケール変更

			uiWidget.width = (int)segmentLength;
		}
		goNextTrue();
	}
	else {
			label = GameObject.Find("subTitleLabel");
			label = NGUITools.AddChild(gameObject, label);
			label.transform.localPosition = new Vector3(0,0,0);
			UILabel noDataLabel = label.GetComponent<UILabel>();
			noDataLabel.text = "データがない！";
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if(goNext){
			// x moves at speed, 100 units a second, so one 60-unit step takes 0.6 seconds. y moves
			// by the same fraction of nextHeight.
			tap.transform.localPosition += new Vector3(speed, speed*(nextHeight/pointSpacingX) ,  0) * Time.deltaTime;	//次の点に移動
			Vector3 _dis = nextPlace - nowPlace;
			float angle =  Mathf.Atan(_dis.y / _dis.x)/ 3.1415927f * 180.0f;
			
			Vector3 _now = tap.transform.localPosition;
			// Passing nextPlace.x retargets without snapping to the point, so any overshoot is
			// kept. Once every value has been read, movement stops just past the last point.
			if(_now.x > nextPlace.x){																						//もし次の点の超えたら
				if(nowPoint >= fltArray.Length){
					goNext = false;																							//移動終了
				}else{
					nowPlace = nextPlace;
					nextPlace.x = nextPlace.x + pointSpacingX;
					nextPlace.y = scoreToHeight(fltArray[nowPoint++]);
					nextHeight = nextPlace.y - nowPlace.y;
				
				}
			}
		}
	}
	
	void goNextTrue()
	{
		goNext = true;
	} 
	


	// 最高スコアを得る関数
	float getHighestScore(float[] array)
	{
		// The search starts at 0, so the result is never below 0. An all-zero series returns a
		// tiny value so scoreToHeight does not divide by zero.
		float num= new float();
		for(int j=0;j<array.Length;j++){
			if(array[j] > num){
				num = array[j];
			}
		}
		if(num == 0.0F) num = 0.00000000000001f;
		return num;
	}
	

	float scoreToHeight(float score)
	{
		// Maps scores linearly. Example: a window height of 340 gives -170 + 22.7 + 17 = -130.3
		// for a score of 0, and that plus 340/1.7 = 200, so 69.7, for the maximum.
		return (score/highestScore) * windowSize.y / 1.7f -  (windowSize.y/2) + (windowSize.y/15) + (windowSize.y/20);	//軸調整しいるけど失敗した。軸調整をgetcenter(nowPlace);と重ねるとその場で一回転してしまう
	}

	public void close()
	{

		// The review popup needs at least two values, a reviewCount of 0, and a newest value above
		// the previous one. Setting reviewCount to 3 and saving keeps this check from passing
		// while the count stays non-zero.
		if(fltArray.Length>1
           && ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.reviewCount == 0
           && fltArray[fltArray.Length-1] > fltArray[fltArray.Length-2]){
			//レビュー
			GameObject popUpPrefab = Resources.Load ("prefab/reviewWin") as GameObject;
			popUpPrefab = Instantiate(popUpPrefab) as GameObject;
			ResourceSingletonBehavior<UserConfig>.Instance.Tutorial.reviewCount = 3;
			ResourceSingletonBehavior<UserConfig>.Instance.SaveTutorial();
		}
		ResourceSingletonBehavior<IMobileAd>.Instance.ShowIcon ();
		Destroy(gameObject);
	}

	public void ButtonSE(){
		ResourceSingletonBehavior<PlaySound>.Instance.sePlay( "SE_009" );
	}

}
