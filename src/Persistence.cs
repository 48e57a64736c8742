/*
 * Stores values as files under a root folder, one subfolder per catalog and one file per key. The
 * static constructor picks the root by platform, and GetFullName and GetAllFiles pick the
 * extension the same way: .fs on Android and iOS devices, .txt elsewhere. Byte-level Set and Get
 * pass data through SecurityUtil's BinrEncrypt on write and BinrDecrypt on read. The generic
 * versions add JsonBinary serialisation on top. A null value deletes the key's file, and GetAll
 * reads every file of a catalog into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;   
using System.IO; 
using Mars.Core;

/// <summary>
/// 存档逻辑，类似c++的静态类
/// </summary>
public static class Persistence
{
	/// <summary>
	/// 拥有外部存储读写权限就是载存档中存储数据，没有的话，存放到sandbox中
	/// </summary>
	private static string RootPath = null;
	/// <summary>
	/// Runs before the first use of any member, so RootPath is already set unless
	/// SetPersistencePath later replaces it.
	/// </summary>
	static Persistence()
	{
		//如果是真机环境
		if (!Application.isEditor)
		{
			//如果运行平台是Android或IOS
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				//相对路径就是：\Documents\Datas
				SetPersistencePath(Application.persistentDataPath + "/Datas");
			}
			else
			{
				//其他平台：与编辑器相同的目录
				SetPersistencePath(Path.GetDirectoryName(Application.streamingAssetsPath) + "/Datas");

			}
		}
		//如果是PC上的编辑器环境
		else
		{   //注意把Assets目录设置成 .cs文件的路径后 都是跳转到外部，设置成别的，就跳转到自己项目的根目录下
			//path1就是该串路径:G:/Data/UnityProject/GetTextFildFromPath2D/Plant/Datas
			SetPersistencePath(Path.GetDirectoryName(Application.streamingAssetsPath) + "/Datas");
		}   
	}

	/// <summary>
	/// 检查是否拥有存储权限
	/// </summary>
	/// <returns><c>true</c>, if permission was owner, <c>false</c> otherwise.</returns>
	public static bool OwnerPermission()
	{
		try
		{
			// Clears the test catalog, writes a string and reads it back. Set swallows write
			// errors and returns false, so a failed write shows up as a mismatch and returns
			// false.
			DeleteCatalog("test");
			Set<string>("test", "test", "test permission");
			var test = Get<string>("test", "test");
			return test == "test permission";
		}
		catch(Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// 设置存档路径
	/// </summary>
	public static void SetPersistencePath(string path)
	{
		// Every later path combines RootPath afresh; files under an earlier root are not moved.
		RootPath = path;
	}

	/// <summary>
	/// 数据库中，catalog对应的是table，key对应的是log
	/// </summary>
	/// <param name="path">Path.</param>
	private static void AssureDirectory(string path)
	{
		//如果这个指定得路径不存在 创建一个该名字的文件
		if (!Directory.Exists(path))
		{
			// CreateDirectory also creates any missing parent folders.
			Directory.CreateDirectory(path);
		}
	}

	/// <summary>
	/// Gets the name of the full, 获得存档的全名
	/// </summary>
	/// <returns>The full name.</returns>
	/// <param name="catalog">Catalog.</param>
	/// <param name="key">Key.</param>
	static string GetFullName(string catalog, string key)
	{
		//如果是真机环境
		if (!Application.isEditor)
		{
			//如果运行平台是Android或IOS
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// The extension must match the pattern GetAllFiles searches for, or stored keys
				// would not be listed.
				return Path.Combine(Path.Combine(RootPath, catalog), key + ".fs");
			}
			else
			{
				return Path.Combine(Path.Combine(RootPath, catalog), key + ".txt");
			}
		}
		//如果是PC上的编辑器环境
		else
		{
			return Path.Combine(Path.Combine(RootPath, catalog), key + ".txt");
		}


	}

	/// <summary>
	/// 删除指定目录，速度快，里面文件较多建议删除文件夹而不是删除文件
	/// </summary>
	/// <param name="catalog">Catalog.</param>
	public static void DeleteCatalog(string catalog)
	{
		string path = Path.Combine(RootPath, catalog);
		if (Directory.Exists(path))
		{
			// The recursive flag removes the catalog's files and subfolders together.
			Directory.Delete(path, true);
		}
	}

	/// <summary>
	/// 获取路径下所有的文件名
	/// </summary>
	/// <returns>返回所有的文件名</returns>
	/// <param name="catalog">Catalog.</param>
	private static LinkedList<string> GetAllFiles(string catalog)
	{
		var dir = Path.Combine(RootPath, catalog);
		if (!Directory.Exists(dir))
		{
			// A missing catalog yields null; an existing empty one yields an empty list.
			return null;
		}

		/*****************区分了编辑器和真机目录下的文件路径的扩展名*************************/
		string[] files;
		if (!Application.isEditor)
		{
			//如果运行平台是Android或IOS
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// AllDirectories includes nested folders, so such keys keep their relative
				// subpath.
				files = Directory.GetFiles(dir, "*.fs", SearchOption.AllDirectories);
			}
			else
			{
				files = Directory.GetFiles(dir, "*.txt", SearchOption.AllDirectories);
			}
		}
		else
		{
			files = Directory.GetFiles(dir, "*.txt", SearchOption.AllDirectories);
		}


		LinkedList<string> keys = new LinkedList<string>();
		//遍历这个文件夹下的所有文件，记录文件夹名称并去除.fs的后缀
		foreach (var file in files)
		{
			//如果这个文件是个文件夹
			if (Directory.Exists(file))
			{
				continue;
			}
			int offset = dir.Length + 1;
			// Strips the catalog folder plus its separator and the extension: for dir "R/c" and
			// file "R/c/k.txt", offset is 4 and the key is "k".
			var p = file.Substring(offset, file.LastIndexOf(".")-offset);
			keys.AddLast(p);
		}
		return keys;
	}

	/// <summary>
	/// 获取对应数据库对应log内存储的信息
	/// </summary>
	/// <returns>返回对应的信息，为byte数组</returns>
	public static byte[] Get(string catalog, string key)
	{
		var path = GetFullName(catalog, key);
		if (!File.Exists(path))
			return null;
		else
			return Read(path);
	}

	/// <summary>
	/// 得到catalog这个数据库下所有的数据： 文件名-文件log文件的byte[]格式的数据
	/// </summary>
	/// <returns>返回所有以 文件名-文件内容的格式  的字典</returns>
	/// <param name="catalog">Catalog.</param>
	public static Dictionary<string, byte[]> GetAll(string catalog)
	{
		var keys = GetAllFiles(catalog);
		if (keys == null)
			return null;
		Dictionary<string, byte[]> dic = new Dictionary<string, byte[]>(keys.Count);
		foreach (var key in keys)
		{
			// A file that fails to read is stored with a null value.
			dic.Add(key, Get(catalog, key));
		}
		return dic;
	}

	/// <summary>
	/// 以文件名,文件路径，文件内容的形式存储文件
	/// </summary>
	/// <returns><c>true</c>, if bytes was set, <c>false</c> otherwise.</returns>
	/// <param name="catalog">Catalog.</param>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static bool Set(string catalog, string key, byte[] value)
	{
		var path = GetFullName(catalog, key);
		//保存到不同的文件夹
		try
		{
			// A null value means delete, so Get then returns null for this key.
			if (value != null)
			{
				var dir = Path.GetDirectoryName(path);
				AssureDirectory(dir);
				Write(path, value);
				return true;
			}
			else
			{
				// Remove logs its own failures, so this branch reports true even if the file could
				// not be deleted.
				Remove(catalog, key);
				return true;
			}
		}
		catch (Exception e)
		{
			Mars.Core.LogMgr.I.Exception(e);
			return false;
		}
	}

	/// <summary>
	/// 根据catalog和key从path文件中取出bytes的二进制数据，使用Mars.Core.JsonBinary.Deserialize方法Parse出原数据
	/// </summary>
	/// <returns>The bytes.</returns>
	/// <param name="catalog">Catalog.</param>
	/// <param name="key">Key.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T Get<T>(string catalog, string key)
	{
		var bytes = Get(catalog, key);
		if (bytes == null)
		{
			// A missing file or failed read gives default(T), for example 0 for int.
			return default(T);
		}
		try
		{
			var obj = Mars.Core.JsonBinary.Deserialize(bytes);
			if (obj == null)
			{
				return default(T);
			}
			// A stored object of another type makes the cast throw, and the catch turns that into
			// default(T).
			return (T)obj;
		}
		catch (Exception)
		{
			return default(T);
		}
	}

	//得到数据库catalog下所有的数据： 文件名-文件log文件的数值或字符类型的数
	public static Dictionary<string, T> GetAll<T>(string catalog)
	{
		var keys = GetAllFiles(catalog);
		if (keys == null)
			return null;
		Dictionary<string, T> dic = new Dictionary<string, T>(keys.Count);
		foreach (var key in keys)
		{
			dic.Add(key, Get<T>(catalog, key));
		}
		return dic;
	}

	public static bool Set<T>(string catalog, string key, T data)
	{
		if (data == null)
		{
			// The cast selects the byte[] overload, whose null branch removes the file, instead of
			// calling this generic method again.
			return Set(catalog, key, (byte[])null);
		}

		return Set(catalog, key, Mars.Core.JsonBinary.Serialize(data, true));
	}

	//删去文件 
	public static void Remove(string catalog, string key)
	{
		string path = GetFullName(catalog, key);
		if (File.Exists(path))
		{
			try
			{
				File.Delete(path);
			}
			catch (Exception e)
			{
				LogMgr.I.Exception(e);
			}

		}
	}

	/// <summary>
	/// 从path文件位置中读取信息，得到byte二进制数组
	/// </summary>
	/// <param name="path">保存的文件路径.</param>
	public static byte[] Read(string path)
	{
		try
		{
			// Read errors, such as the file vanishing after Get's existence check, are logged and
			// give null.
			byte[] bs = File.ReadAllBytes(path);
			if (bs != null)
			{
				return Mars.Core.SecurityUtil.BinrDecrypt(bs);
			}
			return bs;
		}catch(Exception e)
		{
			LogMgr.I.Exception(e);
			return null;
		}
	}

	/// <summary>
	/// 保存 文件内容在该path路径下
	/// </summary>
	/// <param name="path">保存的文件路径.</param>
	/// <param name="bs">写入的数据.</param>
	public static void Write(string path, byte[] bs)
	{
		File.WriteAllBytes(path, Mars.Core.SecurityUtil.BinrEncrypt(bs));

		// Runs only after the write succeeds; an exception from WriteAllBytes skips it and reaches
		// Set's catch.
		Platform.SetNoBackupFlag(path);
	}
}
