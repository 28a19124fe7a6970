using System.Collections.Generic;
using System;
using System.IO;

namespace Utils
{
    /// <summary>
    /// Enumerating the store yields a FileInfo for each stored file. Files can be addressed either
    /// by name or by integer id, and each lookup and save comes in both forms. Name-based and
    /// id-based methods are separate entry points, so a file saved by name is reached through the
    /// name methods and one saved by id through the id methods. Find methods return a path string,
    /// while Get methods return the file contents as bytes. GetFolder exposes the storage directory
    /// itself, and Clear removes everything the store holds.
    /// </summary>
    public interface ITempStore : IEnumerable<FileInfo>
    {
        /// <summary>
        /// Сохранить массив байтов как файл
        /// </summary>
        /// <param name="_rgBytes">Массив данных</param>
        /// <param name="_strName">Имя</param>
        void SaveFileWithName(byte[] _rgBytes, string _strName);

        /// <summary>
        /// Сохранить массив байтов как файл
        /// </summary>
        /// <param name="_rgBytes">Массив данных</param>
        /// <param name="_id">Идентификатор</param>
        void SaveFileWithId(byte[] _rgBytes, Int32 _id);

        /// <summary>
        /// Получить массив байтов по имени
        /// </summary>
        /// <param name="_strName">Имя</param>
        /// <returns>Массив байтов</returns>
        byte[] GetFileByName(string _strName);

        /// <summary>
        /// Получить массив байтов по идентификатору
        /// </summary>
        /// <param name="_id">Идентификатор</param>
        /// <returns>Массив байтов</returns>
        byte[] GetFileById(Int32 _id);

        /// <summary>
        /// Существует ли файл по имени в хранилище
        /// </summary>
        /// <param name="_strName">Имя файла</param>
        /// <returns>FileExists</returns>
        bool isFileWithNameExists(string _strName);

        /// <summary>
        /// Существует ли файл по идентификатору
        /// </summary>
        /// <param name="_id">Идентификатор файла</param>
        /// <returns>FileExists</returns>
        bool isFileWithIdExists(Int32 _id);

        /// <summary>
        /// Вернуть строку - путь, файла по имени
        /// </summary>
        /// <param name="_strName">Имя файла (без пути)</param>
        string FindFileByName(string _strName);

        /// <summary>
        /// Попытаться найти файл по идентиифкатору
        /// </summary>
        /// <param name="_id">Идентификатор</param>
        /// <returns>Путь к файлу</returns>
        string FindFileById(Int32 _id);

        /// <summary>
        /// Попытаться найти путь к файлу по идентификатору
        /// </summary>
        /// <param name="_id">Идентификатор</param>
        /// <returns>Полный путь к файлу</returns>
        string FindPathById(Int32 _id);

        /// <summary>
        /// Вернуть папку хранилища
        /// </summary>
        string GetFolder();

        /// <summary>
        /// Удалить файл из хранилища по имени
        /// </summary>
        /// <param name="_strName">Имя файла</param>
        bool FileWithNameDelete(string _strName);

        /// <summary>
        /// Сохранить файл с именем и данными по имени файла или по пути
        /// </summary>
        /// <param name="_strFile">Имя или путь к файлу</param>
        /// <param name="_strName">Имя для сохранения</param>
        void SaveFileWithName(string _strFile, string _strName);

        /// <summary>
        /// Очистить все из хранилища
        /// </summary>
        void Clear();

        /// <summary>
        /// Returns the stored files whose names match the given mask, as FileInfo entries like
        /// those produced by enumerating the store.
        /// </summary>
        IEnumerable<FileInfo> GetFiles(string _strMask);
    }
}
