/*
 * Adds a request formatter to the webHttp behaviour that reads a wrapped body one child element at
 * a time. It matches each child's local name to a described parameter and deserializes it as JSON.
 * webhttp_element lets configuration name this behaviour.
 */
using System;
using System.Runtime.Serialization.Json;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

// webHttp whose wrapped requests give every member of the body to the parameter of that name;
// Mono's own formatter reads only the first one. Replies stay with WebHttpBehavior's formatter.
public class webhttp : WebHttpBehavior
{
    protected override IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription operationDescription, ServiceEndpoint endpoint)
    {
        // The operation's first message is the request, and its body parts give each parameter's
        // name, type and index.
        return new webhttp_formatter(operationDescription.Messages[0].Body.Parts);
    }
}

public class webhttp_formatter : IDispatchMessageFormatter
{
    private MessagePartDescriptionCollection parts;

    public webhttp_formatter(MessagePartDescriptionCollection parts)
    {
        this.parts = parts;
    }

    public void DeserializeRequest(Message message, object[] parameters)
    {
        var reader = message.GetReaderAtBodyContents();
        // Steps past the wrapper element so that the loop sees only its children.
        reader.ReadStartElement();
        while (reader.IsStartElement())
        {
            MessagePartDescription part = null;
            // If two parts share a name, the last match wins.
            foreach (var p in parts)
                if (p.Name == reader.LocalName)
                    part = p;
            // Unknown members are skipped, and this method leaves their parameter slots unset.
            if (part == null)
                reader.Skip();
            else
                parameters[part.Index] = new DataContractJsonSerializer(part.Type, part.Name).ReadObject(reader);
        }
    }

    public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
    {
        throw new NotSupportedException();
    }
}

public class webhttp_element : BehaviorExtensionElement
{
    public override Type BehaviorType
    {
        get { return typeof(webhttp); }
    }

    protected override object CreateBehavior()
    {
        return new webhttp();
    }
}
