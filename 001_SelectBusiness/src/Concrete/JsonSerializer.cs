using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using SelectBusiness.Abstract;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Round-trips objects through JSON with DataContractJsonSerializer, using UTF-8 text.
    /// </summary>
    public class JsonSerializer
    {
        /// <summary>
        /// Serializes an instance of an object into a string of json.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public string Serialize<TEntity>(TEntity entity) where TEntity : class, new()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The serializer is built for the declared type argument, so a subtype passed as
                // its base type needs known-type settings to be written.
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(TEntity));
                ser.WriteObject(ms, entity);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// Deserializes a string of json into an object.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public TEntity Deserialize<TEntity>(string entity) where TEntity : class, new()
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(TEntity));
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(entity)))
            {
                // "as" returns null rather than throwing if the result is not a TEntity; malformed
                // JSON still throws.
                return ser.ReadObject(ms) as TEntity;
            }
        }
    }
}
