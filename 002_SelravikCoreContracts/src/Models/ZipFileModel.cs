/*
 * ZipFileModel is a FileModel that passes its file name and bytes to the base constructor
 * unchanged.
 */
namespace Selravik.Core.Contracts.Models;

public class ZipFileModel(string fileName, byte[] fileData) : FileModel(fileName, fileData);
