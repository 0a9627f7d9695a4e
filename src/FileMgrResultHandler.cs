/// <summary>
/// Receives the results of FileMgr.getFilesAsync and getFileAsync.
/// </summary>
public delegate void FileMgrResultHandler(bool success, string msg, FileMgrResult[] results);
