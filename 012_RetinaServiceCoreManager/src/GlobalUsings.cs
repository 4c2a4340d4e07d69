// AgentDataService names the data model context as Model.CoreEntities.
global using Model = Retina.Core.Model;
