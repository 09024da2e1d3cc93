/*
 * Turns a request's type entry into one concrete controller and fixes the Run contract that each
 * controller implements to return a ResponseParam. A caller builds a RequestParam whose ParamTable
 * holds a type value, passes it to Create, then calls Run on the returned controller. Create
 * returns null when the request, its table or its type entry is missing, or when the type matches
 * none of the five known values, so callers must check for null before calling Run. The request
 * and response fields are the state subclasses share, and subclasses set both in their
 * constructors.
 */
using System;
using ScanToSFUpload.Data;
using ScanToSFUpload.DataAccess;
using ScanToSFUpload.Properties;
using ScanToSFUpload.Utilities;
using STOCSCmn.Utilities;

namespace ScanToSFUpload.Controller
{
	/// <summary>
	/// アプリケーションコントローラのコンストラクタには、ログインのときはユーザ名とパスワード、
	/// 検索のときは検索文字列、保存のときはファイルパス等を格納したRequestParam構造体を渡します。
	/// その場合、Runメソッドの実行が必要となりますので、それ以外は不要です。
	/// Runメソッドは、コントローラを作成するとき必ず必要となります。コントローラ操作を行う場合は、
	/// 使用する直前の処理が終わった後にRunメソッドを呼び、処理結果を該当の処理が終了した時点で取得し、
	/// コント ローラごとに以下のように画面ロジックへ返します。また、キャンセル処理のため、Runメソッドの
	/// 終了をイベント等で検知させる事は、今回はサポートしません。
	///	Runメソッド終了の検出
	///	* ログインコントローラ…処理終了後に結果オブジェクトを直接返します。他処理のようにRunメソッドの
	///	  終了検知を外部に知らせる処理はありません。
	///	* 検索コントローラ…企業検索・個人宛名検索・商談検索のそれぞれの処理が終了した時点でイベント
	///	  メッセージが飛びます。受信側は、検索のタイプに対応する情報を取得します。いずれかの情報で
	///	  エラーが発生した場合はエラー情報も送られてくるので、該当する検索を終了してください。全ての
	///	  検索が終了すると、終了イベントが飛びますので、全処理終了のイベントを取得します(複数検索が
	///	  一斉に終了せず前後する事があるので、その対策も取ってください)。いずれのイベントでもRunの
	///	  結果オブジェクトが入っており、終了イベント以外はOn*****Completedの*****の中に入っていますが、
	///	  工程が終了することを示すのに利用してください。終了イベントでは本当に処理が終了しますので、
	///	  一番最後に取得する場合はOnSearchCompletedは必要ないかもしれません。既にRunメソッドは終了
	///	  しますので、Runメソッドは呼ぶ必要はありません。
	///	* 保存コントローラ…これは非同期に書いた方が良いため、コントローラの中には入れておりません。
	///	  FileDocumentProcessクラスで作成してください(Runメソッド相当のクラス)。この中で1処理が終了毎
	///	  にScanToFileUploaderクラスにイベントを送ります。SearchControllerと同じようにOn*****Completed
	///	  の中に結果を入れております。工程終了もこれで取得し、失敗したらエラー情報も同様にイベントで
	///	  飛びます。このクラスの使用方法は、もう少し具体的には外部から呼ぶときは
	///	  FileDocumentProcessクラスを通じて行ってください。
	///	* ログアウトコントローラ…終了を待つ必要はなく、外部に知らせるものが無いので、Runメソッドの終
	///	  了検知は不要です。
	/// </summary>
	public abstract class BaseController
	{
		/// <summary>
		/// 各アプリケーションコントローラに対してRunメソッドの実行時に渡す引数の構造体です。
		/// 各コントローラで内容が異なります。
		/// </summary>
		protected RequestParam request;

		/// <summary>
		/// 各アプリケーションコントローラのRunメソッドの戻り値として使われる構造体です。
		/// 各コントローラで内容が異なります。
		/// </summary>
		protected ResponseParam response;

		/// <summary>
		/// (ファクトリメソッド)
		/// </summary>
		public static BaseController Create( RequestParam request )
		{
			LogManager.GetInstance().Write( LogLevel.DEBUG, "Start:BaseController::Create", CommonConst.RC_NORMAL );

			BaseController controller = null;

			// The checks run left to right and stop at the first true one, so the table is read
			// only when request is non-null, and the indexer only when the table is non-null.
			if( request == null ||
				request.ParamTable == null ||
				request.ParamTable[CommonConst.REQUEST_KEY_TYPE] == null )
			{
				// Returning here skips the End log line, so a rejected request leaves only the
				// Start line in the log.
				return null;
			}
			else
			{
				string requestType = request.ParamTable[CommonConst.REQUEST_KEY_TYPE].ToString();

				// Matching is exact, case-sensitive string equality, so a type value that differs
				// from every constant, even only in case, falls through every branch and Create
				// returns null.
				if( CommonConst.REQUEST_VALUE_LOGIN.Equals( requestType ) )
				{
					controller = new LoginController( request );
				}
				else if( CommonConst.REQUEST_VALUE_DESCRIBE.Equals( requestType ) )
				{
					controller = new DescribeController( request );
				}
				else if( CommonConst.REQUEST_VALUE_SEARCH.Equals( requestType ) )
				{
					controller = new SearchController( request );
				}
				else if( CommonConst.REQUEST_VALUE_UPLOAD.Equals( requestType ) )
				{
					controller = new UploadController( request );
				}
				else if( CommonConst.REQUEST_VALUE_LOGOUT.Equals( requestType ) )
				{
					controller = new LogoutController( request );
				}
			}

			LogManager.GetInstance().Write( LogLevel.DEBUG, "End  :BaseController::Create", CommonConst.RC_NORMAL );

			return controller;
		}

		public abstract ResponseParam Run();
	}
}
