// The game's client for its server: one TCP connection to host:port. Each Request goes out as one JSON
// line carrying its class name; the reply line names the Response class (or EventArgs) it is read into.
// Replies are raised as SocketSuccess or SocketFailed on the main thread, from Update.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class MySocket : MonoBehaviour
{
	public static MySocket main;

	public string host;
	public int port;

	public event EventHandler SocketSuccess;
	public event EventHandler SocketFailed;

	class Exchange
	{
		public Request request;
		public string reply;
		public string error;
	}

	readonly BlockingCollection<Exchange> outbox = new BlockingCollection<Exchange>();
	readonly ConcurrentQueue<Exchange> inbox = new ConcurrentQueue<Exchange>();
	Thread worker;
	TcpClient client;
	StreamReader reader;
	StreamWriter writer;

	static Dictionary<Type, Type> wrappers;

	void Awake()
	{
		main = this;
	}

	void OnDestroy()
	{
		outbox.CompleteAdding();
		client?.Close();
	}

	public void Send(Request request)
	{
		if (worker == null)
		{
			worker = new Thread(Work) { IsBackground = true, Name = "MySocket" };
			worker.Start();
		}
		outbox.Add(new Exchange { request = request });
	}

	void Work()
	{
		foreach (Exchange exchange in outbox.GetConsumingEnumerable())
		{
			try
			{
				if (client == null)
				{
					client = new TcpClient { ReceiveTimeout = 10000, SendTimeout = 10000 };
					client.Connect(host, port);
					NetworkStream stream = client.GetStream();
					reader = new StreamReader(stream, new UTF8Encoding(false));
					writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
				}
				var line = new JObject { ["type"] = exchange.request.GetType().Name, ["request"] = JObject.FromObject(exchange.request) };
				writer.WriteLine(line.ToString(Newtonsoft.Json.Formatting.None));
				exchange.reply = reader.ReadLine();
				if (exchange.reply == null) throw new IOException("the server closed the connection");
			}
			catch (Exception e)
			{
				exchange.error = e.Message;
				client?.Close();
				client = null;
			}
			inbox.Enqueue(exchange);
		}
	}

	void Update()
	{
		while (inbox.TryDequeue(out Exchange exchange))
		{
			EventArgs args = null;
			try
			{
				if (exchange.error == null) args = Read(exchange);
			}
			catch (Exception e)
			{
				exchange.error = e.Message;
			}
			if (args == null)
			{
				Debug.LogError("MySocket: " + exchange.request.GetType().Name + " failed: " + exchange.error);
				if (SocketFailed != null) SocketFailed(this, EventArgs.Empty);
				continue;
			}
			PopUser user = PlayerOf(args);
			if (user != null && PopUserManager.main != null)
			{
				PopUserManager.main.popUser = user;
				PopUserManager.main.SavePopUserToPrefs();
			}
			if (SocketSuccess != null) SocketSuccess(this, args);
		}
	}

	EventArgs Read(Exchange exchange)
	{
		JObject reply = JObject.Parse(exchange.reply);
		if (reply["error"] != null)
		{
			exchange.error = (string)reply["error"];
			return null;
		}
		Type type = typeof(MySocket).Assembly.GetType((string)reply["type"], true);
		object content;
		if (typeof(Response).IsAssignableFrom(type))
		{
			Response response = (Response)reply.ToObject(type);
			content = ContentField(type).GetValue(response);
		}
		else
		{
			content = reply["content"].ToObject(type);
		}
		if (content is EventArgs args) return args;
		return Wrap(content, exchange.request);
	}

	static FieldInfo ContentField(Type type)
	{
		for (Type t = type; ; t = t.BaseType)
		{
			FieldInfo field = t.GetField("content", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (field != null) return field;
		}
	}

	// Content that is not an EventArgs goes into the EventArgs class whose content field has its type
	// (the class the handlers cast to), with the request that asked for it where that class keeps one.
	static EventArgs Wrap(object content, Request request)
	{
		if (wrappers == null)
		{
			wrappers = new Dictionary<Type, Type>();
			foreach (Type t in typeof(MySocket).Assembly.GetTypes().Where(t => typeof(EventArgs).IsAssignableFrom(t)))
			{
				FieldInfo field = t.GetField("content");
				if (field != null && !wrappers.ContainsKey(field.FieldType)) wrappers.Add(field.FieldType, t);
			}
		}
		if (content == null || !wrappers.TryGetValue(content.GetType(), out Type wrapper)) return EventArgs.Empty;
		EventArgs args = (EventArgs)Activator.CreateInstance(wrapper);
		wrapper.GetField("content").SetValue(args, content);
		FieldInfo requestField = wrapper.GetField("request");
		if (requestField != null) requestField.SetValue(args, request);
		return args;
	}

	// A reply that carries the player's own record replaces the local one before the handlers run.
	static PopUser PlayerOf(EventArgs args)
	{
		if (args is PopUser user) return user;
		if (args is PopUserWithSettingsUnicode withSettings) return withSettings.popUserWithSettings?.popUser;
		if (args is PopUserWithFriends withFriends) return withFriends.user;
		if (args is PopUserWithDeltaItem withItems) return withItems.popUserCore;
		if (args is GooglePayCompleteInfo payComplete) return payComplete.popUser;
		return null;
	}
}
