/*
 * Keeps two rolling lists of recent float values, loaded once from the scoreCommon file through
 * SaveManager in Awake. They are written back only when Save is called, and a failed read starts
 * each list with a single zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreData : ResourceSingletonBehavior<ScoreData>{
    private ScoreCommon data;
    
    public class ScoreCommon
    {
        public const string FILE_NAME = "scoreCommon";
        public const int VERSION = 0;
        
		//１件分の時間を1れんごを発行する時間として、n件分保存し最長値を取る。
		public List<float> scoreQueue;
		public List<float> appleQueue;
		
		public ScoreCommon()
		{
			this.scoreQueue = new List<float>();
			// Seeding each list with 0 keeps index 0 valid for the getters before anything has
			// been recorded.
			this.scoreQueue.Add(0.0f);
			this.appleQueue = new List<float>();
			this.appleQueue.Add(0.0f);
		}
    }
	
	public void Save(){
        JsonHandler jsonHandler = JsonHandler.Instance;
        
		SaveManager.Instance.Write( ScoreCommon.FILE_NAME, ScoreCommon.VERSION, jsonHandler.Serialize( this.data ) );
	}

	public void Load(){
		JsonHandler jsonHandler = JsonHandler.Instance;

		// Load does nothing once data is set, so the file is read at most once per object.
		if( this.data == null ){
			FileManager.Result result = SaveManager.Instance.Read( ScoreCommon.FILE_NAME );
			if( result.code == FileManager.CODE.SUCCESS ){
				this.data = jsonHandler.Deserialize<ScoreCommon>( result.value[2] );
			} else {
				this.data = new ScoreCommon();
			}
		}
    }

	public float scoreQueue{
		set{
			this.data.scoreQueue.Add(value);
			// Adding a value and then trimming while the count is 8 or more caps the list at 7
			// entries. For example, with 7 stored, adding one makes 8, and the oldest is removed,
			// leaving 7.
			while( this.data.scoreQueue.Count >= 8 ){
				this.data.scoreQueue.RemoveAt( 0 );
			}
		}
	}

	public float appleQueue{
		set{
			this.data.appleQueue.Add(value);
			while( this.data.appleQueue.Count >= 8 ){
                this.data.appleQueue.RemoveAt( 0 );
			}
		}
	}

    public float[] scoreQueueArray{
        get{
            return this.data.scoreQueue.ToArray();
        }
    }

	public float[] appleQueueArray{
		get{
			return this.data.appleQueue.ToArray();
		}
	}
	
	/// <summary>
	/// Index 0 is the oldest value still kept, not the most recent one.
	/// </summary>
	public float getscoreQueue{
		get{
			return this.data.scoreQueue[0];
		}
	}
	
	public float getAppleQueue{
		get{
			return this.data.appleQueue[0];
		}
	}

	/// アウェイク時に呼ばれます.
	public void Awake(){
		if( Instance != this ){
			Destroy( gameObject );
			return;
		}
		this.Load ();
		DontDestroyOnLoad( gameObject );
	}
	
	/// スタート時に呼ばれます.
	private void Start(){
	}
	
	/// アップデート時に呼ばれます.
	private void Update(){
	}
}
