// Stand-in for the FullSerializer library: turns objects into JSON and back through Newtonsoft.Json, by their fields as the engine does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullSerializer
{
	public class fsSerializer
	{
		class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				return type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsNotSerialized).Cast<MemberInfo>().ToList();
			}
		}

		readonly JsonSerializer json = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new FieldsOnly(), TypeNameHandling = TypeNameHandling.Auto });

		/// <summary>
		/// Ignores storageType, which FullSerializer uses to choose converters.
		/// </summary>
		public fsResult TrySerialize(Type storageType, object instance, out fsData data)
		{
			data = null;
			try { data = new fsData(JToken.FromObject(instance, json)); }
			catch (Exception e) { return new fsResult { error = e.Message }; }
			return new fsResult();
		}

		public fsResult TryDeserialize(fsData data, Type storageType, ref object result)
		{
			// Replaces result, where FullSerializer fills a non-null one in place.
			try { result = data.token.ToObject(storageType, json); }
			catch (Exception e) { return new fsResult { error = e.Message }; }
			return new fsResult();
		}
	}
}
