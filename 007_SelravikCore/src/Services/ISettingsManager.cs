using System.Threading.Tasks;

namespace Selravik.Core.Services
{
    /// <summary>
    /// Read and write models are separate types; TWriteModel is contravariant (in), being only
    /// accepted.
    /// </summary>
    public interface ISettingsManager<TReadModel, in TWriteModel>
    {
        Task CreateOrUpdateSettingsAsync(TWriteModel model);

        Task<TReadModel> GetSettingsAsync();
    }

    /// <summary>
    /// Settings read and written as the same model type.
    /// </summary>
    public interface ISettingsManager<TModel> : ISettingsManager<TModel, TModel>
    {
    }
}
