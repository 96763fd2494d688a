// Stand-in for the portal's servers: starts the learning, profile, Graph and sign-in stand-in API.
await LearningApi.Server.Create(args).RunAsync();
