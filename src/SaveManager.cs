/*
 * A lazily created singleton that passes writes to a FileManager built from fixed constants and
 * checks each read. When a read succeeds only from the backup copy, it spawns an error prefab, at
 * most once per process.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

/// ファイルの読み書きを統括単クラス
public class SaveManager{
	private const int MAGIC_NUMBER = 74781031;
	private static string AES_IV = "IV_PLACEHOLDER16";
	private static string AES_KEY = "KEY_PLACEHOLDER_";

	private static SaveManager instance;
    private FileManager fileManager;
    private GameObject prefabErrorRoot;

	/// シングルトン
	private SaveManager(){
		// The FileManager receives the magic number, IV and key once here and keeps them for every
		// later read and write.
		this.fileManager = new FileManager( SaveManager.MAGIC_NUMBER, AES_IV, AES_KEY );

		this.prefabErrorRoot = Resources.Load( "prefab/ErrorRoot" ) as GameObject;

		this.showNameList = new Dictionary<string, string>();
		this.showNameList.Add( "userCommon", "ユーザーデータ" );
		this.showNameList.Add( "userChara", "キャラクターデータ" );
		this.showNameList.Add( "userSkill", "スキルデータ" );
		this.showNameList.Add( "scoreCommon", "スコアデータ" );
		this.showNameList.Add( "configCommon", "設定データ" );
	}

	/// インスタンス
	public static SaveManager Instance{
		get{
			if( SaveManager.instance == null ){
				SaveManager.instance = new SaveManager();
			}
			return SaveManager.instance;
		}
	}

	/// ファイル書き込み
	public void Write( string fileName, int version, string buffer ){
		this.fileManager.Write( fileName, version, buffer );
	}

	/// ファイル読み込み
	public FileManager.Result Read( string fileName ){
		FileManager.Result result = this.fileManager.Read( fileName );
		// errorの管理

		if( result.code == FileManager.CODE.SUCCESS ){
			if( result.type == FileManager.TYPE.BACKUP ){
				// errorCount starts at 0 and only rises, so ErrorRoot.Setting always receives 0
				// and later backup reads spawn nothing.
				if( this.errorCount == 0 ){
					GameObject gameObject = GameObject.Instantiate( this.prefabErrorRoot, this.prefabErrorRoot.transform.position, this.prefabErrorRoot.transform.rotation ) as GameObject;
					ErrorRoot errorRoot = gameObject.GetComponent<ErrorRoot>();
					errorRoot.Setting( this.errorCount );
					this.errorCount++;
				}
			}
		}

		// The result is returned unchanged whatever its code, so each caller chooses its own
		// fallback.
		return result;
	}

	private int errorCount;
	private Dictionary<string, string> showNameList;
}
