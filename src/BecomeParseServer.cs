/*
 * Connects a Unity game to a Parse server and loads, saves and updates Parse rows, reporting every
 * outcome through static delegate fields instead of return values. Start configures the client and
 * fetches the version row. Table names come either from a string argument or from the runtime name
 * of the generic type argument, so a class named UserData maps to the UserData table. Each query
 * runs asynchronously, and its ContinueWith callback decides which delegate fires. Loaded user
 * rows are cached in the mSave fields, and SaveData<T> reuses one ParseObject per table from
 * mParseObjDic, filling it by reflecting over the argument's public properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Parse;

public class BecomeParseServer : Singleton<BecomeParseServer>
{
	/// <summary>
	/// Callback signatures for the static delegate fields below; the string parameters carry a
	/// table name or an objectId, and loginType is passed through unchanged from the LoadData call
	/// that raised it.
	/// </summary>
	public delegate void firstLoadSuccess();
	public delegate void firstLoadFail(string tableName);
	public delegate void parsePeriodLimitDataDelegate(ParseObject dic);
	public delegate void parseDataSaveDelegate(string type, string objectId);
	public delegate void parseDelegate(string type, ParseObject dic, string loginType);
	public delegate void parseExistDelegate(bool isExist);
	public delegate void parseChangeDelegate(string type, bool isChange);
	public delegate void parseAllDataLoadDelegate(string type, IEnumerable<ParseObject> dics);

	/// <summary>
	/// Start combines both fields into the server address: ServerURL "A" and PackageName "B" give
	/// Server "A/B", and PackageName also serves as the ApplicationId, so both must be set before
	/// Start runs.
	/// </summary>
	public string ServerURL = string.Empty;
	public string PackageName = string.Empty;

	public bool showDebugLogging;

	/// <summary>
	/// Restricts the reflection in SaveData&lt;T&gt; and SaveLogData&lt;T&gt; to public instance
	/// properties, so static and non-public properties of the saved object are not sent.
	/// </summary>
	private BindingFlags bf = BindingFlags.Instance | BindingFlags.Public;
	private bool saveObjectIdFlag;

	/// <summary>
	/// These callbacks are static and are invoked without null checks, so a subscriber must assign
	/// each one that a called method can raise before calling it, or the invocation throws.
	/// </summary>
	public static firstLoadSuccess firstLoadSuccessDelegate;
	public static firstLoadFail firstLoadFailDelegate;
	public static parsePeriodLimitDataDelegate periodLimitDataLoadDelegate;
	public static parseDataSaveDelegate dataSaveSuccess;
	public static parseDelegate dataLoadSuccess;
	public static parseDelegate dataLoadFail;
	public static parseDelegate dataLoadNotFound;
	public static parseExistDelegate dataExist;
	public static parseChangeDelegate changeDelegate;
	public static parseAllDataLoadDelegate allDataLoadDelegate;

	/// <summary>
	/// Cache of one ParseObject per table name, filled by checkParseObject; it lets repeated
	/// SaveData&lt;T&gt; calls for the same type write to the same server row.
	/// </summary>
	public Dictionary<string, ParseObject> mParseObjDic = new Dictionary<string, ParseObject>();

	public static bool isInitialize = false;

	private string mObjectId = string.Empty;

	/// <summary>
	/// Last rows loaded for the UserData, UserListData1 and UserListData2 tables; the objectId
	/// overloads fill them only while they are null, while the find-key overloads overwrite them on
	/// every success.
	/// </summary>
	public ParseObject mSaveUserData;
	public ParseObject mSaveUserListData1;
	public ParseObject mSaveUserListData2;

    /// <summary>
    /// Counts successful loads made by LoadData(tableName, userIDKey, userIDValue); the third load
    /// raises firstLoadSuccessDelegate and resets the count.
    /// </summary>
    private int mLoadCount = 0;

	/// <summary>
	/// Unity calls this once before the first frame; the client must be initialized before any
	/// query, so the version load is started only afterwards.
	/// </summary>
	void Start() 
    {
        ParseClient.Initialize(new ParseClient.Configuration
        {
            ApplicationId = PackageName,
			Server = string.Format("{0}/{1}", ServerURL, PackageName),
			WindowsKey = string.Empty
        });

        isInitialize = true;

        LoadVersionData(new VersionData());
	}

	/// <summary>
	/// The argument is used only for its type T, whose name is the table queried; the first row of
	/// that table supplies the server version and the books limit.
	/// </summary>
	public void LoadVersionData<T>(T objects)
	{
		string tableName = typeof(T).Name;

		if (showDebugLogging)
		{
			Debug.Log(string.Format("LoadVersionData Table Name [ {0} ]", typeof(T).Name));
		}

		// The try block only catches exceptions thrown while building or starting the query; a
		// failure of the running query arrives later as t.IsFaulted inside the continuation.
		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName);
			query.FirstAsync().ContinueWith(t =>
			{
				if (showDebugLogging)
				{
					Debug.Log(string.Format("LoadVersionData IsFaulted : {0} / LoadVersionData Exception : {1}", t.IsFaulted, t.Exception));
				}

				if (t.IsFaulted)
				{
					Debug.LogError(string.Format("BecomeParse: LoadVersionData Error Exception : {0}", t.Exception));
					return;
				}

                ParseObject PackageNameDictionary = t.Result;

				// Convert.ToInt32 accepts the column as a stored number or numeric string, so 3 or
				// "3" both give 3; StartMain receives the values only when the query succeeds.
				StartMain.mServerVersion = Convert.ToInt32(PackageNameDictionary["androidVersion"]);
				StartMain.mBooksLimitNo = Convert.ToInt32(PackageNameDictionary["booksLimitNo"]);
			});
		}
		catch (Exception exp)
		{
			Debug.LogError(string.Format("BecomeParse: LoadVersionData FindKey Error Exception : {0}", exp));
		}
	}

	/// <summary>
	/// Finds the first row of the T table whose startDate to endDate window contains the adjusted
	/// server time and passes it to periodLimitDataLoadDelegate; nothing is raised when no row
	/// matches.
	/// </summary>
	public void LoadPeriodLimitData<T>(T objects, string serverTime)
    {
        string tableName = typeof(T).Name;

		if (showDebugLogging)
		{
            Debug.Log(string.Format("LoadPeriodLimitData Table Name [ {0} ]", typeof(T).Name));
		}

        try
		{
            DateTime strTime = DateTime.Parse(serverTime);

            // Shifts the given server time by language before comparing: TW and CH add one hour
            // and EN adds nine, so "10:00:00" becomes "11:00:00" or "19:00:00"; other languages
            // keep the time as given.
            if ("TW".Equals(Localization.language) || "CH".Equals(Localization.language))
            {
                DateTime utcTime = strTime.AddHours(1);
                serverTime = utcTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else if ("EN".Equals(Localization.language))
            {
                DateTime utcTime = strTime.AddHours(9);
                serverTime = utcTime.ToString("yyyy-MM-dd HH:mm:ss");
            }

            // Reparsing the reformatted string drops any fraction of a second, and the result has
            // no UTC kind, so ToUniversalTime below treats it as device local time.
            DateTime compareServerTime = DateTime.Parse(serverTime);

			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName);
			query.FindAsync().ContinueWith(t =>
			{
                if (showDebugLogging)
                {
                    Debug.Log(string.Format("LoadPeriodLimitData IsFaulted : {0} / LoadPeriodLimitData Exception : {1}", t.IsFaulted, t.Exception));
                }

                if (t.IsFaulted)
                {
                    Debug.LogError(string.Format("BecomeParse: LoadPeriodLimitData Error Exception : {0}", t.Exception));
                    return;
                }

                IEnumerable<ParseObject> dic = t.Result;

                foreach (ParseObject obj in dic)
                {
                    DateTime startTime = obj.Get<DateTime>("startDate");
                    DateTime endTime = obj.Get<DateTime>("endDate");

					int icomparedSrartDate = DateTime.Compare(startTime, compareServerTime.ToUniversalTime());
					int icomparedEndDate = DateTime.Compare(endTime, compareServerTime.ToUniversalTime());

					// Both comparisons are strict, so a row whose startDate or endDate equals the
					// compared time is outside its window.
					if (icomparedSrartDate < 0 && icomparedEndDate > 0)
					{
						// Only the first matching row in query order is delivered; the break stops
						// the scan even if later rows also match.
						periodLimitDataLoadDelegate(obj);

						break;
					}
                }
			});
		}
		catch (Exception exp)
		{
            Debug.LogError(string.Format("BecomeParse: LoadPeriodLimitData FindKey Error Exception : {0}", exp));
		}
    }

    /// <summary>
    /// Fetches one row by objectId and fills the cached field for its table; only a UserListData2
    /// load raises firstLoadSuccessDelegate, so UserData and UserListData1 loads by this overload
    /// signal nothing on success.
    /// </summary>
    public void LoadData(string tableName, string objectId)
    {
		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName);
			query.GetAsync(objectId).ContinueWith(t =>
			{
                if (showDebugLogging)
                {
					Debug.Log(string.Format("LoadData IsFaulted : {0} / LoadData Exception : {1}", t.IsFaulted, t.Exception));
				}

				if (t.IsFaulted)
				{
					// Only the first inner exception is examined; if it is not a ParseException,
					// neither the fail delegate nor the error log runs.
					foreach (var e in t.Exception.InnerExceptions)
					{
						ParseException parseException = e as ParseException;

						if (parseException != null)
						{
                            firstLoadFailDelegate(tableName);
							Debug.LogError(string.Format("BecomeParse: Error Code : [ {0} ] Error Message : {1}", parseException.Code, parseException.Message));
						}

						break;
					}
				}
                else 
                {
                    if ("UserData".Equals(tableName) && mSaveUserData == null) 
                    {
                        mSaveUserData = t.Result;
                    }

					if ("UserListData1".Equals(tableName) && mSaveUserListData1 == null)
					{
						mSaveUserListData1 = t.Result;
					}

					// firstLoadSuccessDelegate fires here even when mSaveUserListData2 was already
					// set and the new result is discarded.
					if ("UserListData2".Equals(tableName))
					{
						if (mSaveUserListData2 == null)
						{
							mSaveUserListData2 = t.Result;
						}

                        firstLoadSuccessDelegate();
					}
                }
			});
		}
		catch (Exception exp)
		{
            firstLoadFailDelegate(tableName);
			Debug.LogError(string.Format("BecomeParse: LoadData FindKey Error Exception : {0}", exp));
		}
    }

    /// <summary>
    /// Looks up the first row whose userIDKey column equals userIDValue; each success for one of
    /// the three user tables adds to mLoadCount, so the first-load success fires after three such
    /// loads.
    /// </summary>
    public void LoadData(string tableName, string userIDKey, string userIDValue)
    {
		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName).WhereEqualTo(userIDKey, userIDValue);
			query.FirstAsync().ContinueWith(t =>
			{
                if (showDebugLogging)
                {
                    Debug.Log(string.Format("LoadData IsFaulted : {0} / LoadData Exception : {1}", t.IsFaulted, t.Exception));
                }

				if (t.IsFaulted)
				{
                    foreach (var e in t.Exception.InnerExceptions)
                    {
                        ParseException parseException = e as ParseException;

                        if (parseException != null)
                        {
                            firstLoadFailDelegate(tableName);
                            Debug.LogError(string.Format("BecomeParse: Error Code : [ {0} ] Error Message : {1}", parseException.Code, parseException.Message));
                        }

                        break;
                    }
				}
                else 
                {
                    if ("UserData".Equals(tableName))
                    {
                        // The counter counts loads, not distinct tables: UserData, UserListData1,
                        // UserListData2 in any order reach 3, but so would two UserData loads and
                        // one UserListData1 load. Tables outside these three never change it.
                        mLoadCount++;
                        mSaveUserData = t.Result;

                        if (mLoadCount >= 3)
                        {
                            mLoadCount = 0;
						    firstLoadSuccessDelegate();
                        }
					}

					if ("UserListData1".Equals(tableName))
					{
                        mLoadCount++;
						mSaveUserListData1 = t.Result;

						if (mLoadCount >= 3)
						{
							mLoadCount = 0;
							firstLoadSuccessDelegate();
						}
					}

					if ("UserListData2".Equals(tableName))
					{
                        mLoadCount++;
						mSaveUserListData2 = t.Result;

						if (mLoadCount >= 3)
						{
							mLoadCount = 0;
							firstLoadSuccessDelegate();
						}
					}
                }
			});
		}
		catch (Exception exp)
		{
            firstLoadFailDelegate(tableName);
			Debug.LogError(string.Format("BecomeParse: LoadData FindKey Error Exception : {0}", exp));
		}
    }

	/// <summary>
	/// Unlike the string overload, this version raises firstLoadSuccessDelegate after every
	/// successful fetch whatever the table, and firstLoadFailDelegate on any fault, not only on a
	/// ParseException.
	/// </summary>
	public void LoadData<T>(T objects, string objectId)
    {
        string tableName = typeof(T).Name;

        if (showDebugLogging) 
        {
			Debug.Log(string.Format("LoadData Table Name [ {0} ]", typeof(T).Name));
        }

		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName);
			query.GetAsync(objectId).ContinueWith(t =>
			{
				if (showDebugLogging)
				{
					Debug.Log(string.Format("LoadData IsFaulted : {0} / LoadData Exception : {1}", t.IsFaulted, t.Exception));
				}

				if (t.IsFaulted)
				{
					firstLoadFailDelegate(tableName);
					Debug.LogError(string.Format("BecomeParse: LoadData Error Exception : {0}", t.Exception));
					return;
				}

                if ("UserData".Equals(tableName) && mSaveUserData == null)
                {
                    mSaveUserData = t.Result;
                }

				if ("UserListData1".Equals(tableName) && mSaveUserListData1 == null)
				{
					mSaveUserListData1 = t.Result;
				}

				firstLoadSuccessDelegate();
			});
		}
		catch (Exception exp)
		{
			Debug.LogError(string.Format("BecomeParse: LoadData FindKey Error Exception : {0}", exp));
		}
    }

	/// <summary>
	/// Loads the first row whose findKey equals findValue and reports exactly one of
	/// dataLoadSuccess, dataLoadNotFound or dataLoadFail, each carrying the table name and the
	/// caller's loginType.
	/// </summary>
	public void LoadData(string tableName, string findKey, string findValue, string loginType)
    {
		if (showDebugLogging)
		{
			Debug.Log(string.Format("LoadData Table Name [ {0} ]", tableName));
		}

		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName).WhereEqualTo(findKey, findValue);
            // FirstOrDefaultAsync yields null when nothing matches, which is routed to
            // dataLoadNotFound instead of being treated as a fault.
            query.FirstOrDefaultAsync().ContinueWith(t =>
			{
                if (t.IsFaulted)
                {
                    dataLoadFail(tableName, null, loginType);
                    Debug.LogError(string.Format("BecomeParse: LoadData FindKey Error Exception : {0}", t.Exception));
                    return;
                }

                if (t.Result != null)
                {
					if (showDebugLogging)
					{
						Debug.Log(string.Format("LoadData IsFaulted : {0} / LoadData Exception : {1}", t.IsFaulted, t.Exception));
					}

                    if ("UserData".Equals(tableName)) 
                    {
                        mSaveUserData = t.Result;
                    }

					if ("UserListData1".Equals(tableName))
					{
                        mSaveUserListData1 = t.Result;
					}

					if ("UserListData2".Equals(tableName))
					{
						mSaveUserListData2 = t.Result;
					}

                    // The cached field is set before dataLoadSuccess runs, so a handler can
                    // already read mSaveUserData or the list fields for that table.
                    dataLoadSuccess(tableName, t.Result, loginType);
                }
                else 
                {
                    dataLoadNotFound(tableName, null, loginType);
                    Debug.LogError("BecomeParse: LoadData FindKey : Result Null");
                }
			});
		}
		catch (Exception exp)
		{
            // Here dataLoadFail is raised when the query cannot be started. Errors from the
            // running query do not reach this.
            dataLoadFail(tableName, null, loginType);
			Debug.LogError(string.Format("BecomeParse: LoadData FindKey Error Exception : {0}", exp));
		}
    }

    /// <summary>
    /// Same lookup and callbacks as the string overload with the table taken from T's name, but the
    /// result is not stored in any cached field.
    /// </summary>
    public void LoadData<T>(T objects, string findKey, string findValue, string loginType)
    {
		string tableName = typeof(T).Name;

		if (showDebugLogging)
		{
			Debug.Log(string.Format("LoadData Table Name [ {0} ]", typeof(T).Name));
		}

		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName).WhereEqualTo(findKey, findValue);
			query.FirstOrDefaultAsync().ContinueWith(t =>
			{
				if (t.IsFaulted)
				{
					dataLoadFail(typeof(T).Name, null, loginType);
					Debug.LogError(string.Format("BecomeParse: LoadData FindKey Error Exception : {0}", t.Exception));
					return;
				}

				if (t.Result != null)
				{
					if (showDebugLogging)
					{
						Debug.Log(string.Format("LoadData IsFaulted : {0} / LoadData Exception : {1}", t.IsFaulted, t.Exception));
					}

					dataLoadSuccess(typeof(T).Name, t.Result, loginType);
				}
				else
				{
					dataLoadNotFound(typeof(T).Name, null, loginType);
					Debug.LogError("BecomeParse: LoadData FindKey : Result Null");
				}
			});
		}
		catch (Exception exp)
		{
            dataLoadFail(typeof(T).Name, null, loginType);
			Debug.LogError(string.Format("BecomeParse: LoadData FindKey Error Exception : {0}", exp));
		}
    }

	/// <summary>
	/// Finds every row of the T table where findKey equals findValue and andKey equals andValue,
	/// and hands the whole set to allDataLoadDelegate.
	/// </summary>
	public void LoadAllData<T>(T objects, string findKey, string findValue, string andKey, int andValue)
    {
		string tableName = typeof(T).Name;

		if (showDebugLogging)
		{
			Debug.Log(string.Format("LoadAllData LetterData Table Name [ {0} ]", typeof(T).Name));
		}

		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName).WhereEqualTo(findKey, findValue).WhereEqualTo(andKey, andValue);
			query.FindAsync().ContinueWith(t =>
			{
                if (showDebugLogging)
                {
                    Debug.Log(string.Format("LoadAllData LetterData IsFaulted : {0} / LoadAllData LetterData Exception : {1}", t.IsFaulted, t.Exception));
                }

                if (t.IsFaulted)
                {
                    Debug.LogError(string.Format("BecomeParse: LoadAllData LetterData Error Exception : {0}", t.Exception));
                    return;
                }

                IEnumerable<ParseObject> dic = t.Result;

                // A query with no matches still reaches this call with an empty sequence; only a
                // faulted query skips the delegate.
                allDataLoadDelegate(typeof(T).Name, dic);
			});
		}
		catch (Exception exp)
		{
			Debug.LogError(string.Format("BecomeParse: LoadAllData LetterData Error Exception : {0}", exp));
		}
    }

    /// <summary>
    /// Saves an object the caller has already filled and raises dataSaveSuccess with its class name
    /// and the ObjectId, which the server has assigned once the save succeeds.
    /// </summary>
    public void SaveData(ParseObject parseObj)
    {
        try
		{
			parseObj.SaveAsync().ContinueWith(t1 =>
			{
				if (showDebugLogging)
                {
                    Debug.Log(string.Format("ObjectId : {0} / SaveData IsFaulted : {1} / SaveData Exception : {2}", parseObj.ObjectId, t1.IsFaulted, t1.Exception));
				}

				if (t1.IsFaulted)
				{
					foreach (var e in t1.Exception.InnerExceptions)
					{
						ParseException parseException = e as ParseException;

						if (parseException != null)
						{
							Debug.LogError(string.Format("BecomeParse: Error Code : [ {0} ] Error Message : {1}", parseException.Code, parseException.Message));
						}

						break;
					}
				}
                else 
                {
                    dataSaveSuccess(parseObj.ClassName, parseObj.ObjectId);
                }
			});
		}
		catch(Exception exp)
        {
			Debug.LogError(exp.Message);
        }
    }

    /// <summary>
    /// Saves the two objects one after the other: the list object is saved only after the first
    /// save succeeds, and dataSaveSuccess fires once per object saved, so a full success raises it
    /// twice.
    /// </summary>
    public void SaveData(ParseObject parseObj, ParseObject parseListObj)
    {
        try
		{
			parseObj.SaveAsync().ContinueWith(t1 =>
			{
				if (showDebugLogging)
                {
                    Debug.Log(string.Format("ObjectId : {0} / SaveData IsFaulted : {1} / SaveData Exception : {2}", parseObj.ObjectId, t1.IsFaulted, t1.Exception));
				}

				if (t1.IsFaulted)
				{
					foreach (var e in t1.Exception.InnerExceptions)
					{
						ParseException parseException = e as ParseException;

						if (parseException != null)
						{
							Debug.LogError(string.Format("BecomeParse: Error Code : [ {0} ] Error Message : {1}", parseException.Code, parseException.Message));
						}

						break;
					}
				}
                else 
                {
                    dataSaveSuccess(parseObj.ClassName, parseObj.ObjectId);
                    
                    // If the first save faults, this second save is never started and no callback
                    // reports the list object.
                    parseListObj.SaveAsync().ContinueWith(t2 =>
                    {
                        if (t2.IsFaulted)
                        {
                            foreach (var e in t2.Exception.InnerExceptions)
                            {
                                ParseException parseException = e as ParseException;

                                if (parseException != null)
                                {
                                    Debug.LogError(string.Format("BecomeParse: Error Code : [ {0} ] Error Message : {1}", parseException.Code, parseException.Message));
                                }

                                break;
                            }
                        }
                        else
                        {
							dataSaveSuccess(parseListObj.ClassName, parseListObj.ObjectId);
                        }
                    });
                }
			});
		}
		catch(Exception exp)
        {
			Debug.LogError(exp.Message);
        }
    }

    /// <summary>
    /// Copies T's public instance properties into the cached ParseObject for its table and saves
    /// it; no success delegate is raised, and failures are only logged.
    /// </summary>
    public void SaveData<T>(T objects)
    {
		string tableName = typeof(T).Name;

        if (showDebugLogging) 
        {
			Debug.Log(string.Format("SaveData Table Name [ {0} ]", typeof(T).Name));
        }

		try
		{
			// Because the object comes from the per-table cache, a second call for the same type
			// updates the row created by the first save instead of inserting another.
			ParseObject parseObj = checkParseObject(tableName);

			foreach (PropertyInfo propertyInfo in typeof(T).GetProperties(bf))
            {
                object strObj = propertyInfo.GetValue(objects, null);

                // A string is also IEnumerable, so the property type name is checked next to keep
                // strings as plain values rather than iterating their characters.
                if (strObj is IEnumerable) 
                {
                    if ("String".Equals(propertyInfo.PropertyType.Name)) 
                    {
                        if (strObj != null)
						{
							parseObj[propertyInfo.Name] = strObj;

							if (showDebugLogging)
							{
								Debug.Log(string.Format("Key [ {0} ] with value [ {1} ]", propertyInfo.Name, strObj.ToString()));
							}
						}
                    }
                    else 
                    {
						// A collection property is sent as a list: int and string elements stay as
						// they are, and any other element becomes a dictionary of its public
						// property names and values.
						IList<object> dataList = new List<object>();

						foreach (var obj in strObj as IEnumerable)
						{
							if (obj.GetType() == typeof(int) || obj.GetType() == typeof(string))
							{
								dataList.Add(obj);

								if (showDebugLogging)
								{
									Debug.Log(string.Format("Property [ {0} ] with value [ {1} ]", obj.GetType(), obj));
								}
							}
							else
							{
								// Inner properties that are strings, int collections or
								// non-collections are copied into this dictionary as is.
								IDictionary<string, object> dataDic = new Dictionary<string, object>();

								foreach (PropertyInfo innerPropertyInfo in obj.GetType().GetProperties())
								{
									object listObj = innerPropertyInfo.GetValue(obj, null);

									// For a non-string collection, the element type of an array or
									// the first type argument of a generic type decides the branch.
									if (listObj is IEnumerable)
									{
										if (listObj.GetType() == typeof(string))
										{
											dataDic.Add(innerPropertyInfo.Name, listObj);

											if (showDebugLogging)
											{
												Debug.Log(string.Format("ClassName [ {0} ] Key [ {1} ] with value [ {2} ]", obj, innerPropertyInfo, listObj));
											}
										}
										else if ((listObj.GetType().GetElementType() ?? listObj.GetType().GetGenericArguments()[0]) == typeof(int))
										{
											dataDic.Add(innerPropertyInfo.Name, listObj);

											if (showDebugLogging)
											{
												Debug.Log(string.Format("ClassName [ {0} ] Key [ {1} ] with value [ {2} ]", obj, innerPropertyInfo, listObj));
											}
										}
										else
										{
											foreach (var listObjInList in listObj as IEnumerable)
											{
												IDictionary<string, object> dataDic2 = new Dictionary<string, object>();

												foreach (PropertyInfo innerPropertyInfoInList in listObjInList.GetType().GetProperties())
												{
													object listObjInListInObj = innerPropertyInfoInList.GetValue(listObjInList, null);

													dataDic2.Add(innerPropertyInfoInList.Name, listObjInListInObj);

													if (showDebugLogging)
													{
														Debug.Log(string.Format("ClassName [ {0} ] Key [ {1} ] with value [ {2} ]", listObjInList, innerPropertyInfoInList, listObjInListInObj));
													}
												}
											}
										}
									}
									else
									{
										dataDic.Add(innerPropertyInfo.Name, listObj);

										if (showDebugLogging)
										{
											Debug.Log(string.Format("ClassName [ {0} ] Key [ {1} ] with value [ {2} ]", obj, innerPropertyInfo, listObj));
										}
									}
								}

								dataList.Add(dataDic);
							}
						}

						parseObj[propertyInfo.Name] = dataList;
                    }
                }
                else 
                {
                    // Null properties are skipped rather than written, so on the reused cached
                    // object a field keeps whatever value an earlier call gave it.
                    if (strObj != null) 
                    {
						parseObj[propertyInfo.Name] = strObj;

						if (showDebugLogging)
						{
							Debug.Log(string.Format("Key [ {0} ] with value [ {1} ]", propertyInfo.Name, strObj.ToString()));
						}
                    }
                }
			}

			parseObj.SaveAsync().ContinueWith(t =>
			{
				if (showDebugLogging)
                {
                    Debug.Log(string.Format("ObjectId : {0} / SaveData IsFaulted : {1} / SaveData Exception : {2}", parseObj.ObjectId, t.IsFaulted, t.Exception));
				}

				if (t.IsFaulted)
				{
					foreach (var e in t.Exception.InnerExceptions)
					{
						ParseException parseException = e as ParseException;

						if (parseException != null)
						{
							Debug.LogError(string.Format("BecomeParse: Error Code : [ {0} ] Error Message : {1}", parseException.Code, parseException.Message));
						}

						break;
					}
				}
			});
		}
		catch (Exception exp)
		{
			Debug.LogError(string.Format("BecomeParse: SaveData Error Exception : {0}", exp));
		}
    }

    /// <summary>
    /// Flattens T into a new ParseObject and saves it, so every call inserts a fresh row;
    /// collection elements become dictionaries one level deep, with their inner values stored
    /// unchanged.
    /// </summary>
    public void SaveLogData<T>(T objects)
    {
        string tableName = typeof(T).Name;

        if (showDebugLogging)
        {
            Debug.Log(string.Format("SaveData Table Name [ {0} ]", typeof(T).Name));
        }

        try
        {
            ParseObject parseObj = new ParseObject(tableName);

            foreach (PropertyInfo propertyInfo in typeof(T).GetProperties(bf))
            {
                object strObj = propertyInfo.GetValue(objects, null);

                if (strObj is IEnumerable)
                {
					if ("String".Equals(propertyInfo.PropertyType.Name))
					{
						if (strObj != null)
						{
							parseObj[propertyInfo.Name] = strObj;

							if (showDebugLogging)
							{
								Debug.Log(string.Format("Key [ {0} ] with value [ {1} ]", propertyInfo.Name, strObj.ToString()));
							}
						}
					}
					else
					{
                        IList<object> dataList = new List<object>();

						foreach (var obj in strObj as IEnumerable)
						{
							if (obj.GetType() == typeof(int) || obj.GetType() == typeof(string))
							{
								dataList.Add(obj);

								if (showDebugLogging)
								{
									Debug.Log(string.Format("Property [ {0} ] with value [ {1} ]", obj.GetType(), obj));
								}
							}
							else
							{
								IDictionary<string, object> dataDic = new Dictionary<string, object>();

								foreach (PropertyInfo innerPropertyInfo in obj.GetType().GetProperties())
								{
									object listObj = innerPropertyInfo.GetValue(obj, null);

									if (showDebugLogging)
									{
										Debug.Log(string.Format("ClassName [ {0} ] Key [ {1} ] with value [ {2} ]", obj, innerPropertyInfo, listObj));
									}

									dataDic.Add(innerPropertyInfo.Name, listObj);
								}

								dataList.Add(dataDic);
							}
						}

                        parseObj[propertyInfo.Name] = dataList;
					}
                }
				else
				{
					if (strObj != null)
                    {
                        parseObj[propertyInfo.Name] = strObj;

						if (showDebugLogging)
						{
							Debug.Log(string.Format("Key [ {0} ] with value [ {1} ]", propertyInfo.Name, strObj.ToString()));
						}
                    }
				}
            }

            // Set after the property loop, so a property of T named createdDate is replaced by the
            // current UTC time.
            parseObj["createdDate"] = DateTime.UtcNow;

			parseObj.SaveAsync().ContinueWith(t =>
			{
				if (showDebugLogging)
				{
					Debug.Log(string.Format("ObjectId : {0} / SaveData IsFaulted : {1} / SaveData Exception : {2}", parseObj.ObjectId, t.IsFaulted, t.Exception));
				}

				if (t.IsFaulted) 
                {
                    foreach (var e in t.Exception.InnerExceptions)
                    {
                        ParseException parseException = e as ParseException;

                        if (parseException != null)
                        {
                            Debug.LogError(string.Format("BecomeParse: Error Code : [ {0} ] Error Message : {1}", parseException.Code, parseException.Message));
                        }

                        break;
                    }
				}
			});
        }
        catch (Exception exp)
        {
            Debug.LogError(string.Format("BecomeParse: SaveData Error Exception : {0}", exp));
        }
    }

    /// <summary>
    /// Fetches the row by objectId, writes changeValue into changeKey and starts the save;
    /// changeDelegate reports true when the row was found and false when the fetch faulted or gave
    /// no row.
    /// </summary>
    public void ChangeData<T>(T objects, string objectId, string changeKey, int changeValue)
    {
		string tableName = typeof(T).Name;

		if (showDebugLogging)
		{
			Debug.Log("ChangeData Table Name [" + typeof(T).Name + "]");
		}

		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName);
			query.GetAsync(objectId).ContinueWith(t =>
			{
				ParseObject parseObj = t.IsFaulted ? null : t.Result;

				if (parseObj != null)
				{
					parseObj[changeKey] = changeValue;
					// The save is not awaited, so changeDelegate(true) below is raised as soon as
					// the save starts, without waiting for its result.
					parseObj.SaveAsync();

					if (showDebugLogging)
					{
						Debug.Log("ChangeData IsFaulted : " + t.IsFaulted + " / LoadData Exception : " + t.Exception);
					}

					changeDelegate(tableName, true);
				}
				else 
                {
					if (showDebugLogging)
					{
						Debug.LogError("BecomeParse: ChangeData FindKey : Result Null");
					}

					changeDelegate(tableName, false);
                }
			});
		}
		catch(Exception exp)
		{
			Debug.LogError("BecomeParse: ChangeData FindKey Error Exception : " + exp.ToString());

            changeDelegate(tableName, false);
		}
    }

    /// <summary>
    /// Finds rows where findKey equals findValue and andKey equals andValue, then writes
    /// changeValue into andKey on each and starts its save; with andValue 0 and changeValue 1,
    /// matching rows move from 0 to 1.
    /// </summary>
    public void ChangeAllData<T>(T objects, string findKey, string findValue, string andKey, int andValue, int changeValue)
    {
		string tableName = typeof(T).Name;

		if (showDebugLogging)
		{
			Debug.Log("ChangeData Table Name [" + typeof(T).Name + "]");
		}

		try
		{
			ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName).WhereEqualTo(findKey, findValue).WhereEqualTo(andKey, andValue);
			query.FindAsync().ContinueWith(t =>
			{
				if (showDebugLogging)
				{
					Debug.Log(string.Format("LoadData IsFaulted : {0} / LoadData Exception : {1}", t.IsFaulted, t.Exception));
				}

				if (t.IsFaulted)
				{
					Debug.LogError("BecomeParse: ChangeData FindKey Error Exception : " + t.Exception);
					changeDelegate(tableName, false);
					return;
				}

				foreach (ParseObject obj in t.Result)
				{
					ParseObject parseObj = obj;

					if (parseObj != null)
					{
						parseObj[andKey] = changeValue;
						parseObj.SaveAsync();

						if (showDebugLogging)
						{
							Debug.Log("ChangeData IsFaulted : " + t.IsFaulted + " / LoadData Exception : " + t.Exception);
						}

						// changeDelegate fires once per changed row, so three matches raise it
						// three times and zero matches raise nothing.
						changeDelegate(tableName, true);
					}
                    else 
                    {
						if (showDebugLogging)
						{
							Debug.LogError("BecomeParse: ChangeData FindKey : Result Null");
						}

						changeDelegate(tableName, false);
                    }
				}
			});
		}
		catch (Exception exp)
		{
			Debug.LogError("BecomeParse: ChangeData FindKey Error Exception : " + exp.ToString());

			changeDelegate(tableName, false);
		}
    }

    public string GetObjectId()
    {
        return mObjectId;
    }

    /// <summary>
    /// Returns true when mParseObjDic already holds an object cached under this table name.
    /// </summary>
    private bool ExistParseObject(string tableName)
    {
        foreach (KeyValuePair<string, ParseObject> item in mParseObjDic)
        {
            if (item.Key.Equals(tableName))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the ParseObject cached under tableName, creating and caching an empty one on first
    /// use so later calls share it.
    /// </summary>
    private ParseObject checkParseObject(string tableName)
    {
        ParseObject parseObj = null;

		foreach (KeyValuePair<string, ParseObject> item in mParseObjDic)
		{
			if (showDebugLogging)
			{
				Debug.Log(string.Format("Dictionary Key [{0}] with value [{1}]", item.Key, item.Value));
			}

			if (item.Key.Equals(tableName))
			{
				parseObj = item.Value;
				break;
			}
		}

		// Only reached with null when no key matched, so the Add never meets an existing key.
		if (parseObj == null)
		{
			parseObj = new ParseObject(tableName);
			mParseObjDic.Add(tableName, parseObj);
		}

        return parseObj;
    }
}
