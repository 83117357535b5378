using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace EAF.Utils
{
	/// <summary>
	/// REST client of the app. Every call goes to {ApplicationSettings.APIURL}{Service}/{Action}.
	/// The reply body is deserialised to the given Type (the raw body for typeof(string)); a
	/// server that cannot be reached or answers an error gives null.
	/// </summary>
	public class HttpRequest
	{
		public enum RESTServices
		{
			User,
			Agen,
			Event,
			Faq,
			News,
			Ilustrasi,
			StaterKit,
			topuppremi
		}

		public enum METHOD
		{
			GET
		}

		static readonly HttpClient client = new HttpClient();

		static string Url(RESTServices service, string action)
		{
			return ApplicationSettings.APIURL + service + "/" + action;
		}

		/// <summary>GET {APIURL}{Service}/{Action}?{GetParam}; GetParam is sent as given.</summary>
		public Task<object> RequestJSONObject(RESTServices service, METHOD method, string action, string GetParam, Type Type)
		{
			return Send(new HttpRequestMessage(HttpMethod.Get, Url(service, action) + "?" + GetParam), Type);
		}

		/// <summary>POST of the given content to {APIURL}{Service}/{Action}.</summary>
		public Task<object> RequestJSONObject(RESTServices service, string action, HttpContent content, Type type)
		{
			return Send(new HttpRequestMessage(HttpMethod.Post, Url(service, action)) { Content = content }, type);
		}

		/// <summary>
		/// POST multipart/form-data to {APIURL}{Service}/{Action}: each header pair as a form field,
		/// and the bytes as one file part whose name and file name are the attribute ("file" when
		/// it is empty, as a form part needs a name).
		/// </summary>
		public Task<object> UploadJSONObject(RESTServices service, string action, KeyValuePair<string, string>[] headers, string attribute, byte[] binaryImage, Type typeOfT)
		{
			var form = new MultipartFormDataContent();
			foreach (var header in headers)
				form.Add(new StringContent(header.Value ?? ""), header.Key);
			var name = string.IsNullOrEmpty(attribute) ? "file" : attribute;
			form.Add(new ByteArrayContent(binaryImage), name, name);
			return Send(new HttpRequestMessage(HttpMethod.Post, Url(service, action)) { Content = form }, typeOfT);
		}

		/// <summary>The answer comes after the caller's current work, as a phone's HTTP handler (answering on another thread)
		/// gives it; an answer already waiting in a loopback socket would else complete within the call.</summary>
		static async Task<object> Send(HttpRequestMessage request, Type type)
		{
			await Task.Yield();
			try
			{
				using (var response = await client.SendAsync(request))
				{
					if (!response.IsSuccessStatusCode)
						return null;
					var body = await response.Content.ReadAsStringAsync();
					return type == typeof(string) ? body : JsonConvert.DeserializeObject(body, type);
				}
			}
			catch (HttpRequestException) { return null; }
			catch (TaskCanceledException) { return null; }
			catch (JsonException) { return null; }
		}
	}
}
